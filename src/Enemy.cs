using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Asterism
{
    //Enemy extends the Object class
    class Enemy : Object
    {
        //Spawner to control when enemies spawn
        Spawner spawner;
        //Spawner to see which "group" this enemy is a part of
        int id;
         
        //Gravity constant multipied by delta time
        double gravity = (int)(9* (GameConst.ScreenHeight / 480.0));
        //Speed of enemy movement
        double speed = (int)(2 * (GameConst.ScreenHeight / 480.0));
        //Position where enemy will spawn
        Vector2 spawnPos = default(Vector2);
        //Current velocity this enemy is moving at on the y axis
        float velocity = 0;
        //Check if on the ground
        bool onGround = false;
        //Default direction for initialization of spawned enemy
        bool defaultDirectionRight = true;
        //Only lets this code be run once per for spawned enemy for gravity
        //On Spawn - doonce flips -> Flips -> sets doonce to false
        bool doonce = true;
        //Check if enemy is alive - 0 Alive - 1 Dying - 2 Not Alive 
        int alive = 2;
        //The amount of frames/ticks it takes
        int spawnTime = 0;
        //The current amount of ticks equal to Frame Rate * Real Time Seconds 
        int timer = 0;
        //List of particles to be drawn for this enemy
        List<Particle> particles = new List<Particle>();
        //Random
        private Random random = new Random();

        //Enemy constructor
        //Takes in obj that is the sprite representing this obj
        //current layer is distinguised and sets inital value
        //xy cordinate on where to spawn it at
        //id represents the spawner group it is apart of
        public Enemy(Texture2D tex, int startLayer, int x, int y, int id) : base(tex, startLayer)
        {
            //Initilizes width of enemy
            rect.Width = GameConst.ScreenHeight / 7;
            //Initilizes height of enemy
            rect.Height = GameConst.ScreenHeight / 8;
            //Initilizes y axis
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0)) ;
            //Initilizes x axis
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            //ID given from constructor to determine whcih spawner emitter goes with this Enemy
            this.id = id;

            //Animation creation with 2 columns 6 rows of sprites
            sprite = new Animation(tex, 2, 6);
            //Full animation with key name default
            sprite.AddAnimation(0, 6, "default", -5, 5);
            //Death animation with key name death
            sprite.AddAnimation(12, 12, "death", 6, 7);

            //Edits the collision boxes on intialization - starts from the furthest side of collision box
            //to signifiy its bigger than enemy sprite 
            EditCollisionRect(true);
        }
        //Getter for velocity
        public float Velocity { get { return velocity; } }
        //Method to kill the enemy
        public void Kill()
        {
            
            //Only works if enemy is alive
            if (alive == 0)
            {
                //1 - Dying - Plys death animation instead of this
                alive = 1;
                //Plays sound at its position
                SoundEngine.PlaySound("kill enemy", rect.X + rect.Width / 2);

                //Calls the particle generation 50 times at death animation, once a death, as
                //Kill runs every frame that a dead enemy still touches a razor
                for(int i = 0; i <50; i++)
                {
                    GenerateNewParticle();
                }
            }

            //Sets animatio to death animation
            sprite.SetAnimation("death");
        }
        //Computes the values for a new particle
        public void GenerateNewParticle()
        {
            //Particle uses the particle test as it isn't an animated sprite
            //It won't have any setting distortion
            Texture2D particleTexture = GameConst.particleTexture;

            //Position where particles are generated from
            //Uses the center of rectangle and then subtrtacts its height by 
            //it height /2 to spawn at base
            Vector2 position = new Vector2(rect.X + rect.Width /2, rect.Bottom - rect.Height / 2);

            //Velocity at which particle will go at - makes it go in a radius 
            //originating from the center of the object at casual infintiy speed
            Vector2 velocity = new Vector2((float)(random.NextDouble() * 8 - 4), (float)(random.NextDouble() * 8 - 4));
            //Variable for angle of particle
            //Angle at which particle is facing initially
            float angle = 0;
            //Angle delta for particle- how fast to rotate every frame ticked
            float angularVelocity = 0;
            //Color of particle - random shade of green
            Color color = new Color(0, (float)random.NextDouble(), 0);
            //Scalar for size - between 0 - 1.0f
            float size = (float)random.NextDouble()/ 3.5f;
            //Time to live of particle in ticks*frames
            int ttl = 40 + random.Next(20);
            //Wether the particle will respawn after it has died
            bool respawn = true;

            particles.Add(new Particle(particleTexture, position, velocity, angle, angularVelocity, color, size, ttl, respawn));
        }

        //Simnply returns wether the enemy is dead
        public bool IsDead()
        {
            // Both the dying state (1) and the not-spawned state (2) count as dead, so collisions
            // and movement treat a dying enemy as gone.
            if (alive == 0)
            {
                // Only the alive state (0) returns false.
                return false;
            } 
            else
            {
                // Object.Update relies on this to clear the mirror trail as soon as the death
                // animation starts.
                return true;
            }
        }
        //Update method for enemy
        public override void Update(bool gd, bool gravEnabled)
        {
            //Calls the base class update
            base.Update(gd, gravEnabled);

            //If enemy is dying
            if (alive == 1)
            {
                //Sets the velocity to zero as calculations would control its height still
                //which would lead to the enemy being placed under the map
                velocity = 0;
                //Forces the enemy up on the y axis by three the time death animations is playng
                rect.Y -= 3;

                //Checks if death sprite sheet animation is at its end
                //then set enemy to dead
                if(sprite.currentFrame == sprite.endFrame[sprite.currentAnimation])
                {
                    // The move to not-spawned happens on the last frame of the death animation,
                    // and from then on Update calls Spawning again.
                    alive = 2;
                }
            }

            //Check if gravity is activated and the first time running though controller
            if (gravEnabled)
            {
                //Check if world is the main world -> gravity down -> doonce checks this
                //creatures only gets ran once when the game gets reenabled again 
                if(currLayer == 0 && doonce)
                {
                    //Inforce gravity
                    gravity = Math.Abs(gravity);
                    // The sign of gravity must agree with gravityDown, because the velocity added
                    // each frame is gravity/10.
                    gravityDown = true;
                    //Declare doonce false by which this code won't be run again and gravity is an initial state
                    doonce = false;

                }

                //Check if world is the alt world -> gravity up -> doonce checks this
                //creatures only gets ran once when the game gets reenabled again 
                if (currLayer == 1 && doonce)
                {
                    //Inforce gravity
                    gravity = -Math.Abs(gravity);
                    // Negative gravity makes velocity grow upward, so landing tests in
                    // Update(List) use velocity <= 0.
                    gravityDown = false;
                    //Declare doonce false by which this code won't be run again and gravity is an initial state
                    // After this one-time pass, layers 0 and 1 never re-sync gravity on later
                    // frames.
                    doonce = false;
                }


            }
            //Checks if in mirror world
            if(currLayer == 2)
            {
                //Gravity is active as expected in mirror world
                if (gd)
                {
                    //Inforce gravity
                    gravity = Math.Abs(gravity);
                    // In the mirror world gravity follows the game flag gd every frame, unlike
                    // layers 0 and 1.
                    gravityDown = true;
                }
                //Gravity is not active as expected in mirror world
                //Alt world gravity
                else
                {
                    //Inforce gravity
                    gravity = -Math.Abs(gravity);
                    // The sign is flipped together with the flag so falling and landing stay
                    // consistent.
                    gravityDown = false;
                }
            }

            //Check if not null - no null exceptions
            if (spawner != null)
            {
                //Generate 15 particles per tick during the spawn time
                //-5 before spawn time to give it the effect of shooting out of the spawner emitter
                if (timer > spawnTime - 5)
                {
                    // The emitter burst covers the last 5 ticks before a spawn, but because timer
                    // stays at 0 once alive, it also fires every frame while spawnTime is 4 or
                    // less.
                    for (int i = 0; i < 15; i++)
                    {
                        // The call acts on the spawner, so several enemies sharing one spawner
                        // each add a burst.
                        spawner.GenerateNewParticle();
                    }
                }
            }
            //Loops through each particles updates its position or removes it from the list
            //if time to live is zero
            for(int i = 0; i < particles.Count; i++)
            {
                particles[i].Update();
                // Backward step after removal for the same reason as in Object.Update.
                if (!(particles[i].TTL > 0))
                {
                    // This enemy list is separate from the private trail list in Object.
                    particles.RemoveAt(i);
                    // The step back keeps the next element from being skipped.
                    i--;
                }
            }
        }
        /// <summary>
        /// The calls must be paired: true shrinks the box by 22 pixels on each side, false restores
        /// it. Two calls in a row with the same argument drift the box by 44 pixels of width.
        /// </summary>
        public void EditCollisionRect(bool start)
        {
            //Check if at the start set the bigger collision rectangle
            if (start)
            {
                // The collision box is narrower than the sprite, so enemies turn at walls with
                // their sprite overlapping the wall slightly.
                rect.X += 22;
                // The combined change keeps the box centred on the sprite.
                rect.Width -= 44;
            }
            //Check if at the end set it back to its true sprite size
            else
            {
                // The sprite is drawn at full size, and Draw restores the narrow box right after.
                rect.X -= 22;
                // The width returns to its value before the matching shrink.
                rect.Width += 44;
            }
        }
        /// <summary>
        /// This must run once per frame after Update(bool, bool); it also drives spawning, so an
        /// unspawned enemy only advances its timer through this method.
        /// </summary>
        public void Update(List<Object> collisions)
        {
            //boolean check if colliding on top of an object
            bool collidingWithTop = false;
            //Boolean check if colliding on the left of an object
            bool collidingOnLeft = false;
            //Boolean check if colliding on the right of an object
            bool collidingOnRight = false;
            //Int values for the Heights or Width corrections
            int correctiveHeight = 0;
            // Shared across all objects this frame, so the last hit that reports a width wins.
            int correctiveWidth = 0;
            //Loops through collision colleciton passed from the main class
            foreach(Object obj in collisions)
            {
                //Checks if object is a spawner which is needed to determine 
                //where to spawn
                if(obj is Spawner)
                {
                    //Cast to a spawner
                    Spawner castedAsSpawner = (Spawner)obj;

                    //Checks if the spawner id matches this id
                    //If it does we see what it is spawning with
                    if(castedAsSpawner.ID == this.id)
                    {
                        //Get the spawn position
                        spawnPos = castedAsSpawner.Position;
                        //Initiate the spanwer object
                        this.spawner = castedAsSpawner;
                        //Sets the default spawn time if unititzlied
                        if(this.spawnTime == 0)
                        {
                            // The first matching spawner's time is kept; spawnTime is then never
                            // updated, even if the spawner changes.
                            this.spawnTime = castedAsSpawner.SpawnTime;
                        }
                        //Get the inital direction of the enemy
                        this.defaultDirectionRight = castedAsSpawner.DefaultDirectionRight;

                    }
                }
                

                //Makes sure that the Enemy is not primitivly trying to detect collison 
                //with objects vastly off screen or having to clip out of the map during
                //collisions
                if (obj.Rect.Right > this.rect.X - GameConst.ScreenWidth/2 && obj.Rect.X < this.rect.X + GameConst.ScreenWidth / 2
                    || obj is Floor)
                {
                    //Checks each onbject to see if its colliding
                    if (Colliding(obj))
                    {

                        //Collison checks
                        if (obj is Wall)
                        {
                            // Both wall tests may report in the same frame; the direction logic
                            // below then prefers the one matching the current facing.
                            if (CollidesOnLeft(obj, ref correctiveWidth))
                            {

                                // The flag means the wall is to the right, so an enemy facing
                                // right turns round.
                                collidingOnLeft = true;
                            }
                            // The same correctiveWidth is overwritten, and the shown code never
                            // uses it.
                            if (CollidesOnRight(obj, ref correctiveWidth))
                            {
                                // The flag means the wall is to the left.
                                collidingOnRight = true;

                            }
                        }
                        //Collison checks
                        if (obj is Wall || obj is Floor || obj is Platform)
                        {
                           //Overriden to handle corrective Height as well - for when it gets sucked
                           //back out of the floor
                            if (CollidesOnTop(obj, ref correctiveHeight, velocity))
                            {
                                // Walls count as ground as well, so an enemy can stand on top of a
                                // wall. WallTop is excluded inside CollidesOnTop.
                                collidingWithTop = true;
                                

                            }
                            
                        }
                        //If player hits you or the razor kill the enemy
                        if(obj is Player || obj is Razor)
                        {
                            // Kill may run every frame of contact; only the first changes state
                            // and plays the sound, but the animation is reset to its death start
                            // each time.
                            Kill();
                        }
                    }
                }




                //If goes out of bounds of screen it gets killed
                if (gravityDown)
                {
                    // Leaving below the screen with downward gravity kills the enemy, but this is
                    // checked once per object in the list, so the kill repeats that many times.
                    if (rect.Top > GameConst.ScreenHeight)
                    {
                        // Kill on a dying or unspawned enemy still resets the death animation.
                        Kill();
                    }
                }
                else
                {
                    // With upward gravity, leaving above the top edge counts as out of bounds.
                    if (rect.Bottom < 0)
                    {
                        // The same repeated-call behaviour as the downward case.
                        Kill();
                    }
                }
                
            }
            //Flip the ground variable if not on top of an object
            if (!collidingWithTop)
            {
                // onGround only stays true while a top hit is found on every frame.
                onGround = false;
            }
            //Gravity down cases
            if (gravityDown)
            {
                
                //Check if on top of an object and moving downwards
                //once a collison is detected the enemy is moved out of the object
                if (collidingWithTop && velocity >= 0)
                {
                    // Landing only applies while moving toward the surface; a rising enemy passes
                    // through from below.
                    velocity = 0;
                    // This stops gravity from adding velocity until contact is lost.
                    onGround = true;
                    // The correction is bottom minus top minus 1, so the enemy ends up overlapping
                    // the surface by 1 pixel and still counts as touching on the next frame.
                    rect.Y -= correctiveHeight;
                }
            }
            //Gravity up cases
            else
            {
                //Check if on top of an object and moving upwards
                //once a collison is detected the enemy is moved out of the object
                if (collidingWithTop && velocity <= 0)
                {
                    // In the flipped case, velocity at or below 0 is movement toward the ceiling
                    // surface.
                    velocity = 0;
                    // The flag keeps the enemy pinned against the ceiling.
                    onGround = true;
                    // Correction downward: obj bottom minus this top minus 1.
                    rect.Y += correctiveHeight;
                }
            }

            //If not on ground and not colliding on top 
            if (!onGround && !collidingWithTop)
            {
                // gravity holds 9 scaled pixels as an integer, so each frame adds 0.9 at 480
                // pixels of screen height. For example, after 10 frames velocity is 9.
                velocity += (float)(gravity / 10);
            }

            //Check if facing right and is colliding on the left side of a wall - change direction
            if (facingRight && collidingOnLeft)
            {
                // Only the wall ahead causes a turn; hitting a wall behind is ignored.
                facingRight = false;
            }
            //Check if facing left and is colliding on the right side of a wall - change direction
            else if (!facingRight && collidingOnRight)
            {
                // The mirror case turns the enemy back to face right.
                facingRight = true;
            }


            //Else just continue in that direction
            if (facingRight && alive == 0)
            {
                // Only alive enemies walk; dying and unspawned ones keep their horizontal
                // position.
                rect.X +=(int) speed;
            }
            else if(!facingRight && alive == 0)
            {
                // speed is truncated to an int at declaration, so for small screens where the
                // scaled speed is below 1 the enemy does not move.
                rect.X -=(int) speed;
            }
            
            

            //Update that objects position
            rect.Y += (int)velocity;
            

            // Spawning runs last, so a spawn sets position and velocity that take effect on the
            // next frame.
            if (alive == 2)
            {
                //Spawn - check if ready to spawn calculailts it
                Spawning();
            }
        }
        //Handles the calculation that would effect the spawn time and spawn location
        public void Spawning()
        {
            //Incremenet timer while is less than the spawn time
            if (timer < spawnTime)
            {
                // The timer freezes at spawnTime; with a spawnTime of 0 the enemy spawns on the
                // first tick.
                timer++;
            }

            //Check if spawn time has been reached
            if (timer == spawnTime)
            {
                //Reset timer back
                timer = 0;
                //Declares its alive
                alive = 0;
                //Reloc the x axis from spawnPos
                rect.X = (int)spawnPos.X - rect.Width / 2;
                //Checks current gravity
                if (gravityDown)
                {
                    //Gives 2 pixels buffer to stop any collision detection error that could occur due to height
                    //but spawn time too small
                    rect.Y = (int)spawnPos.Y - rect.Height - 2;
                }
                else
                {
                    //Gives 2 pixels buffer to stop any collision detection error that could occur due to height
                    //but spawn time too small
                    rect.Y = (int)spawnPos.Y + 2;
                }
                //Resumes and sets velocity back to zero
                velocity = 0;
                //Reset the default direction when just spawning in
                facingRight = defaultDirectionRight;
                //Again redundant when yet fully spawned but could be the last time the animation is reset
                //before sitting on default state
                sprite.SetAnimation("default");
            }
        }
        //Moves the enemy up by a scaled amount
        public void MoveUp()
        {
            // Step of 4 pixels at 480 height, scaled and truncated; at 1080 height it is 9 pixels.
            rect.Y -= (int)(4 * (GameConst.ScreenHeight / 480.0));
        }
        //Moves the enemy down by a scaled amount
        public void MoveDown()
        {
            // The same scaled step downward.
            rect.Y += (int)(4 * (GameConst.ScreenHeight / 480.0));
        }
        //Moves the enemy left by a scaled amount
        public void MoveLeft()
        {
            // The same scaled step to the left.
            rect.X -= (int)(4 * (GameConst.ScreenHeight / 480.0));
        }
        //Moves the enemy right by a scaled amount
        public void MoveRight()
        {
            // The same scaled step to the right.
            rect.X += (int)(4 * (GameConst.ScreenHeight / 480.0));
        }
        //Override the draw method to do a few thing
        public override void Draw(SpriteBatch spriteBatch)
        {
            //Draws the particle if there are any
            foreach(Particle p in particles)
            {
                // These are drawn before the alive check, so they still appear while the enemy is
                // unspawned.
                p.Draw(spriteBatch, false);
            }

            
            
            //If is active -> draw
            if(!(alive == 2))
            {
                //Editd the collision rect to standard sprite size
                EditCollisionRect(false);
                //Call the base class draw method
                base.Draw(spriteBatch);
                //Return back to lager collision rectangle
                EditCollisionRect(true);
            }
        }
         
        
    }
}
