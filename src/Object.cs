using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Asterism
{
    //The Object class serves as on object or entity in the game
    //object can be static. Ex. Floor, Wall or they can be dynamic
    //Ex. Enemy, Player
    abstract class Object
    {
        //2D collision rectangle or box
        protected Rectangle rect;
        //The texture/sprite/image to represent the object
        protected Texture2D texture;
        //The current layer of the object
        //Main World: 0
        //Alt World: 1
        //Mirror World: 2
        protected int currLayer;
        //Flag for gravity
        //True for down, false for up
        protected bool gravityDown;
        //Boolean check if facing right
        protected bool facingRight = true;
        //Flag for if platforms will collide
        protected bool ignorePlatform;
        //Object appearance
        protected Animation sprite;
        //Used to assist with gravity being disabled
        private bool doonce = true;
        //Random
        private Random random = new Random();
        //Particles trailing the object when in mirror world
        private List<Particle> particles = new List<Particle>();
        //Color to tint the object in when in mirror world
        Color magicColor = new Color(20, 40, 5);
        //Direction flag for tinting
        private bool colorDown = true;

        //Object constructor
        //Takes in a Texture2D to represents the sprite/picture
        //takes in a int currLayer used to determine the current layer
        public Object(Texture2D tex, int startLayer)
        {
           

            // The texture is shared with particles, which reuse it as their image in
            // GenerateNewParticle, so it must be set before the first Update in the mirror world.
            texture = tex;
            // Layer values the rest of the class understands are 0, 1 and 2; any other value is
            // treated like the mirror world by Draw and never changed by Flip.
            currLayer = startLayer;
            // Platforms start solid; SwapIgnorePlatform and TurnOffPlatform are the only shown
            // ways this becomes true.
            ignorePlatform = false;
            //Default gravity down
            gravityDown = true;
        }
        //Getter for collision rectangle
        public Rectangle Rect { get { return rect; } }
        //Getter for boolean if colliding with platform should occur
        public bool IgnorePlatform { get { return ignorePlatform; } }
        //Getter and setter for current layer of object
        public int CurrentLayer 
        { 
            // Reading the layer has no side effects, so collision checks may call it freely.
            get { return currLayer; }
            // Setting the layer does not touch gravityDown; gravity only follows the new layer on
            // the one-time pass in Update or the mirror-world rule in Enemy.Update.
            set { currLayer = value; }
        }
        //Sets ignorePlatform to true
        public void TurnOffPlatform()
        {
            // While true, CollidesOnTop against this object always returns false for every caller.
            ignorePlatform = true;
        }
        //Sets ignorePlatform to false
        public void ResetIgnorePlatform()
        {
            // Restores normal landing on this object for every other object.
            ignorePlatform = false;
        }
        //Switches if platform will be ignored in order
        //not to get stuck
        public void SwapIgnorePlatform(List<Object> gameObjects)
        {
            //Check if bottom is colliding to a platform
            bool collidingBottom = false;
            //Check if top is collding to a platform
            bool collidingTop = false;
            //Array to remember which objects were ignoring
            //platform collision before the method
            bool[] itemsPlatform = new bool[gameObjects.Count];

            //Loop to temporarly turn platform collision back on for every object
            //Only for this execution of method. Will turn back on before method exits
            for (int i = 0; i < itemsPlatform.Length; i++)
            {
                //Preset to false
                itemsPlatform[i] = false;
                //Set to temp value for method execution
                if (gameObjects[i].ignorePlatform)
                {
                    // Every object is made solid for the duration of the probe so the top and
                    // bottom tests below see all platforms, including ones currently passed
                    // through.
                    gameObjects[i].ignorePlatform = false;
                    // The flag records which objects must be made non-solid again; the list order
                    // must not change between these two loops or the wrong objects get restored.
                    itemsPlatform[i] = true;
                }
            }
            
            //Loop to check if platform is touching the top or bottom of object
            foreach (Object go in gameObjects)
            {
                //Check if adjacent
                if (this.Adjacent(go) && this != go)
                {
                    // The fixed speed of 10 toward the surface widens the landing band to 35
                    // pixels past its edge.
                    if (this.CollidesOnTop(go))
                    {
                        // Any single adjacent object touching from above is enough; later objects
                        // cannot clear the flag.
                        collidingTop = true;
                    }
                    // The bottom test has no velocity gate here, unlike the overload that reports
                    // a correction height.
                    if(this.CollidesOnBottom(go))
                    {
                        // Top and bottom are gathered from possibly different objects, so being
                        // squeezed between two platforms counts as both.
                        collidingBottom = true;
                    }
                }
            }
            //Reset boolean values for item to use platform
            for (int i = 0; i < itemsPlatform.Length; i++)
            {
                // Only objects that were non-solid on entry are switched back; objects solid on
                // entry stay solid.
                if (itemsPlatform[i])
                {
                    // This runs before this object's own flag is set below, so if this object is
                    // in the list its final value comes from the decision that follows, not from
                    // the restore.
                    gameObjects[i].ignorePlatform = true;
                }
            }
            
            // Outcome table: both or bottom only gives true, top only or neither gives false.
            if (collidingTop && collidingBottom)
            {
                    //Return to the original check which will
                    //make sure this go isn't colliding with its currently colliding
                    //object before switching which would lead to clipping
                    ignorePlatform = true;
            }
            else if(!collidingTop && !collidingBottom)
            {
                // With nothing touching, the object returns to normal platform collision.
                ignorePlatform = false;
            }
            else if(collidingTop && !collidingBottom)
            {
                //Redundant. For clarity
                ignorePlatform = false;
            }
            else
            {
                //Redundant. For clarity
                ignorePlatform = true;
            }
             
        }
        //Checks if this object is colliding with the passed object
        public bool Colliding(Object obj)
        {
            //Intersecting objects on the same layer collide
            //An object in the Mirror World collides with objects on every layer
            //This object in the Mirror World collides with all but the Alt World
            if ((rect.Intersects(obj.Rect) && obj.currLayer == currLayer)
                || (rect.Intersects(obj.Rect) && obj.currLayer == 2)
                || (rect.Intersects(obj.Rect) && currLayer == 2 && obj.currLayer != 1))
            {
                // The rules are not symmetric: an object on layer 2 hits layer 0 objects, and
                // anything hits a layer 2 object, but a layer 2 object never hits a layer 1 object
                // from its own side. A layer 1 object still reports hitting a layer 2 object, so
                // a.Colliding(b) and b.Colliding(a) can disagree.
                return true;
            }
            //No collision
            return false;
        }
        //Check if adjacent
        public bool Adjacent(Object obj)
        {
            //Create temporart larger collision boxes
            Rectangle temp1 = new Rectangle(rect.X - 1, rect.Y - 1, rect.Width + 2, rect.Height + 2);
            // Both boxes grow by 1 pixel on each side, so rectangles that only share an edge, or
            // have up to a 2 pixel gap, count as adjacent. For example, boxes ending at x = 100
            // and starting at x = 102 are adjacent.
            Rectangle temp2 = new Rectangle(obj.Rect.X - 1, obj.Rect.Y - 1, obj.Rect.Width + 2, obj.Rect.Height + 2);

            //Adjacent objects on the same layer
            //An object in the Mirror World is adjacent on every layer
            //This object in the Mirror World is adjacent to all but the Alt World
            if ((temp1.Intersects(temp2) && obj.currLayer == currLayer)
                || (temp1.Intersects(temp2) && obj.currLayer == 2)
                || (temp1.Intersects(temp2) && currLayer == 2 && obj.currLayer != 1))
            {
                // Same asymmetric layer rule as Colliding, applied to the grown boxes.
                return true;
            }
            //Not adjacent
            return false;
        }
        //Boolean check determines current gravity and which direction the object is heading
        //velocity is only used when checking for a moving platform
        //Without one, a speed of 10 toward the surface: negative when gravity is up
        public bool CollidesOnTop(Object obj)
        {
            return CollidesOnTop(obj, gravityDown ? 10 : -10);
        }
        public bool CollidesOnTop(Object obj, float veloc)
        {
            //Check if gravity is pulling down
            if (gravityDown)
            {
                //Check if this obejct is bottom of this object is
                //withing, 3 times velocity constant, 5 pixels of passed object 
                //top and is not set to ingore platform collision checks
                if (rect.Bottom >= obj.Rect.Top && rect.Bottom < obj.Rect.Top + veloc * 3 + 5
                     && !obj.IgnorePlatform)
                {
                    //Collision true
                    return true;
                }
                else
                {
                    //Collision false
                    return false;
                }
            }
            else
            {
                //Check if this obejct is top of this object is
                //withing, times velocity constant minus 3, pixels of passed object 
                //bottom and is not set to ingore platform collision checks
                if (rect.Top <= obj.Rect.Bottom && rect.Top > obj.Rect.Bottom + (veloc * 3 - 5)
                     && !obj.ignorePlatform)
                {
                    //Collision true
                    return true;
                }
                else
                {
                    //Collision false
                    return false;
                }
            }
        }
        //Same thing as above except it returns the amount of pixels ON TOP it is from the
        //other object means if the object has gone into another, this object is located how 
        //many pixels INTO the other object
        public bool CollidesOnTop(Object obj, ref int correctionHeight, float veloc)
        {
            //Check if its colliding with the walltop variable
            //Becuase of the large height of the wall, it would cause
            //huge pauses due to the recalculation of the correction heights each frame
            if (!(obj is WallTop))
            {
                //Check if gravity is pulling down
                if (gravityDown)
                {
                    //Check if this obejct is bottom of this object is
                    //withing, 3 times velocity constant, 5 pixels of passed object 
                    //top and is not set to ingore platform collision checks
                    if (rect.Bottom >= obj.Rect.Top && rect.Bottom < obj.Rect.Top + veloc * 3 + 5
                         && !obj.IgnorePlatform)
                    {
                        //Calcualte and pass back correctionHeight
                        correctionHeight = this.rect.Bottom - obj.Rect.Top - 1;
                        //Collision true
                        return true;
                    }
                    else
                    {
                        //Collision false
                        return false;
                    }
                }
                else
                {
                    //Check if this obejct is top of this object is
                    //withing, times velocity constant minus 3, pixels of passed object 
                    //bottom and is not set to ingore platform collision checks

                    if (rect.Top <= obj.Rect.Bottom && rect.Top > obj.Rect.Bottom + (veloc * 3 - 5)
                     && !obj.ignorePlatform)
                    {
                        //Calcualte and pass back correctionHeight
                        correctionHeight = obj.Rect.Bottom - this.rect.Top - 1;
                        //Collision true
                        return true;
                    }
                    else
                    {
                        //Collision false
                        return false;
                    }
                }
            }
            // Every WallTop is reported as no collision, and correctionHeight is left unchanged,
            // so callers must initialise it themselves.
            return false;
        }
        //Boolean check determines current gravity and which direction the object is heading
        public bool CollidesOnBottom(Object obj)
        {
            //Wall collision
            if (rect.X + rect.Width > obj.rect.Left + 3 && rect.X < obj.rect.Right - 3)
            {
                //Check if gravity is pulling down
                if (gravityDown)
                {
                    //Check if this obejct is top of this object is
                    //greater than the passed object top and less than the passed object 
                    //bottom - THIS CHECK MEANING IF THE OBJECT IS NOT GOING INTO THE OTHER ONE
                    //ie. rising towards the top of another object

                    if (rect.Top <= obj.Rect.Bottom && rect.Top > obj.Rect.Top)
                    {
                        //Collision true
                        return true;
                    }
                    else
                    {
                        //Collision false
                        return false;
                    }
                }
                else
                {
                    //Check if this obejct is bottom of this object is
                    //greater than the passed object top and less than the passed object 
                    //bottom - THIS CHECK MEANING IF THE OBJECT IS NOT GOING INTO THE OTHER ONE
                    //ie. rising towards the bottom of another object

                    if (rect.Bottom >= obj.Rect.Top && rect.Bottom < obj.Rect.Bottom)
                    {
                        //Collision true
                        return true;
                    }
                    else
                    {
                        //Collision false
                        return false;
                    }
                }
            }
            // The horizontal gate needs more than 3 pixels of overlap on each side, so an object
            // that only grazes the edge of another is never blocked from below.
            return false;
        }
        //Same as above however, it returns by value the location on the bottom height
        //of this object in relation to the passed object in int correctionHeigh
        public bool CollidesOnBottom(Object obj, ref int correctionHeight, float veloc)
        {
            //Wall collision
            if (rect.X + rect.Width > obj.rect.Left + 3 && rect.X < obj.rect.Right - 3)
            {
                //Check if gravity is pulling down
                if (gravityDown)
                {
                    //Check if this obejct is top of this object is
                    //greater than the passed object top and less than the passed object 
                    //bottom - THIS CHECK MEANING IF THE OBJECT IS NOT GOING INTO THE OTHER ONE
                    //ie. rising towards the top of another object

                    if (rect.Top <= obj.Rect.Bottom && rect.Top > obj.Rect.Top && Math.Abs(veloc) > 2)
                    {

                        //Calcualte and pass back correctionHeight
                        correctionHeight = obj.rect.Bottom - this.rect.Top + 1;
                        //Collision true
                        return true;
                    }
                    else
                    {
                        //Collision false
                        return false;
                    }
                }
                else
                {
                    //Check if this obejct is bottom of this object is
                    //greater than the passed object top and less than the passed object 
                    //bottom - THIS CHECK MEANING IF THE OBJECT IS NOT GOING INTO THE OTHER ONE
                    //ie. rising towards the bottom of another object
                    if (rect.Bottom >= obj.Rect.Top && rect.Bottom < obj.Rect.Bottom && Math.Abs(veloc) > 2)
                    {

                        //Calcualte and pass back correctionHeight
                        correctionHeight = this.rect.Bottom - obj.rect.Top - 1;
                        //Collision true
                        return true;
                    }
                    else
                    {
                        //Collision false
                        return false;
                    }
                }
            }
            // The velocity gate means slow movement, with a speed of 2 or less, never produces a
            // bottom hit, so the correction is only applied while moving fast.
            return false;
        }
        //Boolean check determines current gravity and which direction the object is heading
        //correctionWidth determines on which side of the other object this object has collided with
        public bool CollidesOnRight(Object obj, ref int correctionWidth)
        {
            //Check if gravity is pulling down
            if (gravityDown)
            {
                //Check if left side of this object passed object right side 
                //and this object right side has past the passed object right side
                //and the center of this object is below the top of the object
                if (rect.Left <= obj.Rect.Right && rect.Right > obj.Rect.Right &&
                    rect.Bottom - rect.Height / 2 > obj.Rect.Top)
                {
                    //Calcualte and pass back correctionHeight
                    correctionWidth = obj.Rect.Right - this.rect.Left - 1;
                    //Collision true
                    return true;
                }
                else
                {
                    //Collision false
                    return false;
                }
            }
            else
            {
                //Check if left side of this object passed object right side 
                //and this object right side has past the passed object right side
                //and the center of this object is above the bottom of the object
                if (rect.Left <= obj.Rect.Right && rect.Right > obj.Rect.Right &&
                    rect.Top + rect.Height / 2 < obj.Rect.Bottom)
                {
                    //Calcualte and pass back correctionHeight
                    correctionWidth = obj.Rect.Right - this.rect.Left - 1;
                    //Collision true
                    return true;
                }
                else
                {
                    //Collision false
                    return false;
                }
            }
        }
        //Boolean check determines current gravity and which direction the object is heading
        //correctionWidth determines on which side of the other object this object has collided with
        public bool CollidesOnLeft(Object obj, ref int correctionWidth)
        {
            //Check if gravity is pulling down
            if (gravityDown)
            {
                //Check if right side of this object passed object left side 
                //and this object left side has past the passed object left side
                //and the center of this object is below the top of the object
                if (rect.Right >= obj.Rect.Left && rect.Left < obj.Rect.Left &&
                    rect.Bottom - rect.Height / 2 > obj.Rect.Top)
                {
                    //Calcualte and pass back correctionHeight
                    correctionWidth = obj.Rect.Left - this.rect.Right + 1;
                    //Collision true

                    return true;
                }
                else
                {
                    //Collision false
                    return false;
                }
            }
            else
            {
                //Check if right side of this object passed object left side 
                //and this object left side has past the passed object left side
                //and the center of this object is above the bottom of the object
                if (rect.Right >= obj.Rect.Left && rect.Left < obj.Rect.Left &&
                    rect.Top + rect.Height / 2 < obj.Rect.Bottom)
                {
                    //Calcualte and pass back correctionHeight
                    correctionWidth = obj.Rect.Left - this.rect.Right + 1;
                    //Collision true

                    return true;
                }
                else
                {
                    //Collision false
                    return false;
                }
            }

        }
        //Returns the distance from on side of this object to another
        public int DistanceOut(Object obj)
        {
            // The side is chosen by comparing centres using integer halves. With equal centres the
            // else branch wins and the result pushes this object to the right.
            if (rect.X + rect.Width / 2 < obj.rect.X + obj.rect.Width / 2)
            {
                // The value is negative and moves this object left by its overlap. For example,
                // this object's right edge at 110 and the other's left edge at 100 gives -10.
                return -(rect.Right - obj.rect.Left);
            }
            else
            {
                // The value is positive and equals the overlap measured from this object's left
                // edge.
                return (obj.rect.Right - rect.Left);
            }
        }
        //Handles the processing for when player moves from one world to another
        public virtual void Flip()
        {
            //Main world
            if (currLayer == 0)
            {
                //Switch to Alt
                currLayer = 1;
            }
            //Alt World
            else if (currLayer == 1)
            {
                //Switch to Main
                currLayer = 0;
            }
        }
        //Updates any aspect of the object that needs updating
        public virtual void Update(bool gd, bool gravEnabled)
        {
            //Creates method to recalulcated gravity
            //on the first run through. This helps when
            //transitioning from a game state of no gravity

            if (gravEnabled && doonce)
            {
                
                //Main World
                if (currLayer == 0)
                {
                    // This runs only on the first Update that has gravity enabled; after that,
                    // later layer changes never reset gravityDown here.
                    gravityDown = true;
                }
                //Alt World
                else if (currLayer == 1)
                {
                    // A layer 2 object keeps its earlier gravity, and the flag is still used up.
                    gravityDown = false;
                }
                //Turn off method
                doonce = false;
            }
            //Checks if object has sprite by default
            //if so will animate sprite
            if (sprite != null && sprite.animations.Count > 0)
            {
                // The animation only advances when at least one animation was registered; without
                // one, sprite.Update is never called.
                sprite.Update();
            }
            //Two particles will generate in the mirror world
            for (int i = 0; i <2; i++)
            {
                //Only generate particles in the mirror world
                if (CurrentLayer == 2)
                {
                    //Add a new particle
                    particles.Add(GenerateNewParticle());
                }
            }
             
            //Loop  that updates the particles position and checks there
            //time left to live
            for(int i = 0; i < particles.Count; i++)
            {
                //Update its position
                particles[i].Update();

                //Checks if time left to live is greater than 0
                //if not it removes it and decrements position in the 
                //for loop
                if (!(particles[i].TTL > 0))
                {
                    // Removing while indexing forward needs the step back so the element moved
                    // into slot i is not skipped.
                    particles.RemoveAt(i);
                    // With two new particles per frame and a TTL of 20, a mirror-world object
                    // holds about 40 particles in a steady state.
                    i--;
                }
                //We check to make sure the particles would not continue even when the enemy
                //is no longer on screen and has already been killed
                else if (this is Enemy)
                {
                    //Cast to enemy
                    Enemy e = (Enemy)this;
                    //Check if it is dead by checking its variable
                    if (e.IsDead())
                    {
                        //Clear the list - this gives the illusion that
                        //even though the enemy is gone the particles are removed individually
                        particles.Clear();
                    }
                }
                          
            }

            //This method which could be put into its own method. Is for
            //swapping the tinting of the object in the mirror world as it moves
            if (colorDown)
            {
                // The byte channels wrap on overflow; the bounds 10 and 50 below keep G, and
                // therefore R, from ever reaching the wrap points.
                magicColor.G -= 1;
                // R moves opposite to G, so R + G stays at 60 from the starting (20, 40) onward.
                magicColor.R += 1;

                // G oscillates between 10 and 50 in steps of 1, a full cycle of 80 frames. The
                // tint advances on every layer, not only in the mirror world.
                if(magicColor.G <= 10)
                {
                    // The direction switches after the step that reached the bound, so the bound
                    // values themselves are shown for one frame.
                    colorDown = false;
                }
            }
            else
            {
                // These steps mirror the ones above, keeping R + G constant.
                magicColor.G += 1;
                magicColor.R -= 1;

                // The upper turning point: with G at 50, R is 10.
                if (magicColor.G >= 50)
                {
                    // The flag returns the cycle to the downward step.
                    colorDown = true;
                }
            }
            
        }
        /// <summary>
        /// Particles start at the object's centre with each velocity component in the range -0.75
        /// to 0.75 and a life of 20 frames, so they drift at most about 15 pixels per axis.
        /// </summary>
        private Particle GenerateNewParticle()
        {
            //Particle texture
            Texture2D particleTexture = texture;

            //Posotion where particle is generated
            //centered to the origin of the object
            Vector2 position = new Vector2(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

            //Randomize the velocity of each particle
            Vector2 velocity = new Vector2((float)(random.NextDouble() * 1.5 - .75), (float)(random.NextDouble() * 1.5 - .75));
            //In degrees.
            //Affects which direction the particle
            //is spun on none of the object have any rotation
            float angle = 0;

            //Amound of degree distortion to don't get angle
            //Affects which direction the particle
            //is spun on none of the object have any rotation
            float angularVelocity = 0;

            //Particles take the current magic tint
            Color color = magicColor;

            //Scalar for size meaning bigger or smaller
            float size = 1.0f;

            //Time in frames at which the particle will exist/updated for
            int ttl = 20;


            // The final false is passed straight to Particle; its meaning is defined there.
            return new Particle(particleTexture, position, velocity, angle, angularVelocity, color, size, ttl, false);
            
        }
        //Default draw method for player
        //Overide in any extension class variation
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            

            //Check if there is a sprite
            if (sprite != null)
            {
                //Default color
                Color sourceColor = Color.White;
                
                //Check if main world
                if (currLayer == 0)
                {
                    //Untinted
                    sourceColor = Color.White;
                }
                //Check of Alt World
                else if (currLayer == 1)
                {
                    

                    //Tinted grey
                    sourceColor = new Color(75, 75, 75, 75);

                }
                //Check if mirror world
                else
                {
                    //Magic tint 
                    sourceColor = new Color(magicColor.R, magicColor.G, magicColor.B, (byte)100);

                } 
                
                //Animated draw method
                sprite.Draw(spriteBatch, texture, rect, sourceColor, !facingRight, !gravityDown);
            }
            else
            {
                //Static/no animation draw method
                spriteBatch.Draw(texture, rect, Color.Blue);
            }
            //Loop that goes through and checks each individual particle's position
            //and texture
            for (int i = 0; i < particles.Count; i++)
            {
                //Check if the object has no sprite
                if (sprite == null)
                {
                    //Draw original method
                    particles[i].DrawTrans(spriteBatch, new Rectangle(0, 0, texture.Width, texture.Height), !facingRight, !gravityDown, rect.Width, 7);
                }
                else
                {
                    //Default size for particle on draw method
                    int spriteSize = 7;

                    //If alt world bigger particles for glow effect
                    if (currLayer == 1)
                    {
                        // The alt-world size is 20 instead of 7, but particles are only created on
                        // layer 2, so this branch only draws particles that were left from an
                        // earlier layer.
                        spriteSize = 20;
                    }

                    //Overiden property method
                    particles[i].DrawTrans(spriteBatch, sprite.GetSourceRect(),  !facingRight, !gravityDown, rect.Width, spriteSize);
                }
                
                
            }

        }
    }
}
