namespace Asterism
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Graphics;

    class Player : Object
    {
        public bool FacingRight
        {
            get { return facingRight; }
            set { facingRight = value; }
        }

        public double XVeloc
        {
            get { return velocity.X; }
            set { velocity.X = (float)value; }
        }

        public float YVeloc
        {
            get { return velocity.Y; }
            set { velocity.Y = value; }
        }

        public Rectangle Rectangle
        {
            get { return rect; }
            set { rect = value; }
        }

        // The x-coordinate of the most recent checkpoint
        public int CurrentCheckpoint
        {
            get { return currentCheckpoint; }
        }

        // The time for respawn after dying
        public int RespawnTime
        {
            get { return respawnTime; }
        }

        // The most recent x coordinate at which the player was alive
        public int LastLivingLocation
        {
            get { return lastLivingLocation; }
        }

        // the number of collected stars
        public int CollectedStars
        {
            get { return stars; }
        }

        // the link of the door the player is on
        public string DoorLink
        {
            get { return doorLink; }
        }

        // Whether the player can fire a clone while in the air
        public bool HasCharge
        {
            get { return hasCharge; }
        }

        public void SetStars(int n)
        {
            stars = n;
        }

        // Scaled relative to a 480 pixel high screen
        private int maxSpeed = (int)(7.0 * (GameConst.ScreenHeight / 480.0));
        /// <summary>
        /// At a 960 pixel high screen every factor doubles; maxSpeed is 7 at 480 pixels and 14 at
        /// 960.
        /// </summary>
        private int maxYVelocity = (int)(23.0 * (GameConst.ScreenHeight / 480.0));
        private double agility = 0.8 * (GameConst.ScreenHeight / 480.0);
        private double jumpHeight = 16.0 * (GameConst.ScreenHeight / 480.0);
        private double gravity = 9.0 * (GameConst.ScreenHeight / 480.0);
        private int maxLadderSpeed = (int)(4.0 * (GameConst.ScreenHeight / 480.0));
        private int jumpTimer = 0;
        /// <summary>
        /// Kill sets this to 1 and Respawn sets it back to 0. Any non-zero value counts as dead.
        /// </summary>
        private int alive = 0;              // 0 when alive, greater than 0 when dead
        private int stars = 0;              // number of collected stars
        private int spawnTimer = 0;         // for respawning the player
        private const int respawnTime = 80;
        private int currentCheckpoint = 0;  // x coordinate of the most recent checkpoint
        private int lastLivingLocation = 0; // the most recent x coordinate at which the player was alive
        /// <summary>
        /// When negative, this counts up to 0 and Idle stays true meanwhile. When positive, it
        /// counts down after a key chord is released, and Idle stays false until it reaches 0.
        /// </summary>
        private int idleTimer = -150;       // times how long it has been since the player last moved
        private int initY = 0;              // the starting y coordinate of the player, this is saved so respawning can be easily done later

        // These booleans tell if the player is on either the ground or a platform or on a ladder
        // They also tell if the player is directly above a door or not
        private bool onGround = false;
        private bool onLadder = false;
        private bool overDoor = false;

        // Velocity and last velocity setters, this is used to create momentum
        private Vector2 velocity = new Vector2(0, 0);
        private Vector2 oldVelocity = new Vector2(0, 0);

        // The door the player is currently on
        private Door door;

        // The key the player is currently holding
        private Key key;

        // The player's keys from this frame
        private KeyboardState keyState;

        // The player's keys from the last frame
        private KeyboardState oldKeyState;

        // the string of the door the player is currently on
        private string doorLink = "";

        // The player's hat sprite
        private Animation hatSprite;
        private Texture2D hatTexture;

        // The charge from the last clone gets removed when this is false
        private bool hasCharge = true;

        // maxTimer is a const defining the end frame for the walk animation
        const int maxTimer = 10;

        /// <summary>
        /// The starting rectangle sits one tenth of the screen height above the bottom and is about
        /// one tenth of the screen height tall. Its Y is saved as initY for respawning.
        /// </summary>
        public Player(Texture2D tex, Texture2D hat) : base(tex, 0) // texture white ghost, type 0
        {
            // These rectangle parameters are adjusted for screen sizes
            this.rect = new Rectangle(GameConst.ScreenHeight / 4, GameConst.ScreenHeight - GameConst.ScreenHeight / 10 - (int)(GameConst.ScreenHeight / 10.6), GameConst.ScreenHeight / 16, (int)(GameConst.ScreenHeight / 10.6));
            initY = rect.Y;

            this.sprite = new Animation(tex, 7, 5);
            sprite.AddAnimation(21, 26, "appear", -5, 4);
            sprite.AddAnimation(0, 3, "stand", -5, 4);
            sprite.AddAnimation(3, 10, "walk", -5, 4);
            sprite.AddAnimation(13, 16, "jump", 10, 4);
            sprite.AddAnimation(18, 21, "fall", 16, 4);
            sprite.AddAnimation(26, 32, "climb", -5, 4);
            sprite.AddAnimation(32, 35, "gaze", -5, 4);
            sprite.SetAnimation("appear");
            // Starting on frame 21 begins the appear animation at its first frame. Update switches
            // to stand on its last frame.
            sprite.SetFrame(21);

            hatSprite = new Animation(hat, 3, 3);
            hatSprite.AddAnimation(0, 3, "default", -5, 4);
            hatSprite.AddAnimation(3, 6, "walk", -5, 4);
            hatSprite.AddAnimation(6, 9, "run", -5, 4);
            hatTexture = hat;
        }

        // Updates the gravity direction and animation
        public override void Update(bool gd, bool gravEnabled)
        {
            // Toggle between gravity types
            if (gd)
            {
                // Only the sign of gravity changes. Its magnitude stays the value scaled at
                // construction.
                gravity = Math.Abs(gravity);
                gravityDown = true;
            }
            else
            {
                gravity = -Math.Abs(gravity);
                gravityDown = false;
            }

            // Update the player sprite
            if (sprite != null)
            {
                sprite.Update();
            }

            // Update the player's hat sprite
            if (hatSprite != null)
            {
                hatSprite.Update();
            }

            // Save the x coordinate of the player if they're alive
            if (!IsDead())
            {
                lastLivingLocation = rect.X;
            }


            // Resets the idletimer if they're pressing two keys at the same time
            if (keyState.GetPressedKeys().Count() > 1 && idleTimer >= 0)
            {
                idleTimer = 75;    // this decrements
            }
            // Decrements the idle timer after the keys are released
            else if (idleTimer > 0)
            {
                idleTimer--;
            }
            // Increments the idle timer from -idleTimer+1 to 0
            if (idleTimer < 0)
            {
                idleTimer++;
            }

            // Kills the player if they fall out of the world
            if (gravityDown)
            {
                // A fall only kills the player once the whole rectangle has left the screen on the
                // side gravity pulls toward.
                if (rect.Top > GameConst.ScreenHeight)
                {
                    Kill();
                }
            }
            else
            {
                if (rect.Bottom < 0)
                {
                    Kill();
                }
            }
        }

        // Tells if the player has been idle for a few frames
        public bool Idle()
        {
            if (idleTimer <= 0)
            {
                return true;
            }

            return false;
        }

        // Removes the charge from the player
        public void RemoveCharge()
        {
            hasCharge = false;
        }

        // Switches to linked doors if the player presses up
        public void CheckDoors(GameWorld world)
        {
            // The up key has to be held on the door
            if (overDoor && keyState.IsKeyDown(Input.up) && oldKeyState.IsKeyDown(Input.up))
            {
                world.LoadLevel(door.LinkedLevel, -1, -1);
                SoundEngine.PlaySound("door", rect.X);
            }
        }

        // Moves the player to an x, y coordinate pair
        public void SetPos(int x, int y)
        {
            rect.X = x;
            rect.Y = y;
        }

        // Updates the player's movement and animation
        public void Update(List<Object> collidingObjects, int checkpoint, int maxRight)
        {
            // Shortcut that moves the player 100 pixels ahead
            if (keyState.IsKeyDown(Keys.LeftShift)) { rect.X += 100; }

            // Player's x value for respawn
            if (checkpoint > currentCheckpoint)
            {
                currentCheckpoint = checkpoint;
            }

            // Keys from this frame
            keyState = Keyboard.GetState();

            // Main movement function
            Move(collidingObjects, maxRight);

            // So we know what the keys were from last frame
            oldKeyState = keyState;
            oldVelocity = velocity;

            // ends the appear animation
            if (sprite.animations[sprite.currentAnimation] == "appear" && sprite.currentFrame == sprite.endFrame[sprite.currentAnimation] - 1)
            {
                sprite.SetAnimation("stand");
            }

            // hat animation
            if (Math.Abs(velocity.X) < maxSpeed / 5.0)
            {
                hatSprite.SetAnimation("default");
            }
            else if (Math.Abs(velocity.X) < maxSpeed / 2.0)
            {
                hatSprite.SetAnimation("walk");
            }
            else
            {
                hatSprite.SetAnimation("run");
            }

            // Recharge
            if (onGround)
            {
                hasCharge = true;
            }
        }

        // Releases the key if it's not a ghost key
        public void ReleaseKey()
        {
            if (key != null)
            {
                // Only a key on layer 2 is released here. Keys on other layers stay held.
                if (key.CurrentLayer == 2)
                {
                    key.ReleaseKey();
                    key = null;
                }
            }
        }


        // Updates the held key's position
        public void UpdateKey(bool cloneEnabled)
        {
            if (key != null)
            {
                if (cloneEnabled)
                {
                    if (gravityDown)
                    {
                        if (!(key.CurrentLayer == 1))
                        {
                            key.UpdatePos(rect.X + (rect.Width / 2), rect.Top);
                        }
                        else // Mirror clone gravity is reversed
                        {
                            // A key on layer 1 follows the mirror clone, so its Y is reflected
                            // about the screen height instead of using the player's top.
                            key.UpdatePos(rect.X + (rect.Width / 2), GameConst.ScreenHeight - rect.Top + key.Rect.Height);
                        }
                    }
                    else
                    {
                        if (!(key.CurrentLayer == 1))
                        {
                            key.UpdatePos(rect.X + (rect.Width / 2), rect.Bottom + key.Rect.Height);
                        }
                        else // mirror related
                        {
                            key.UpdatePos(rect.X + (rect.Width / 2), GameConst.ScreenHeight - rect.Bottom);
                        }
                    }
                }
                else
                {
                    // The key is released if you don't have a ghost key and if you're not colliding with it
                    if (!(key.CurrentLayer == 2) && !(currLayer == key.CurrentLayer))
                    {
                        key.ReleaseKey();
                        key = null;
                    }
                    else
                    {
                        if (IsDead())
                        {
                            key.ReleaseKey();
                            key = null;
                        }
                        else
                        {
                            if (gravityDown)
                            {
                                key.UpdatePos(rect.X + (rect.Width / 2), rect.Top);
                            }
                            else
                            {
                                key.UpdatePos(rect.X + (rect.Width / 2), rect.Bottom + key.Rect.Height);
                            }
                        }
                    }
                }
            }
        }

        // Calculates new velocity and position
        public void Move(List<Object> collidingObjects, int maxRight)
        {
            bool collideL = false, collideR = false;                    // collision from left and right
            bool collideBottom = false, collideFloor = false;           // collision from top and bottom
            bool supportBottom = false, supportTop = false;
            bool springUp = false;                                      // collision with spring
            bool collideOnLadder = false;                               // the player is on a ladder
            bool shouldKill = false, killEnemy = false;
            int distTop = 0, dist = 0, ladderPos = 0;
            overDoor = false;
            door = null;
            doorLink = "";

            // This loop sets booleans to tell if the player is colliding in 1 of 4 directions
            foreach (Object o in collidingObjects)
            {
                if (o is Wall || o is Celing || o is Spring)
                {
                    // supportBottom is set before the Wall check further down in the same pass. A
                    // wall that supports from below therefore stops later walls in the list from
                    // counting as ground.
                    if (CollidesOnBottom(o))
                    {
                        supportBottom = true;
                    }
                }

                if (o is Wall)
                {
                    Wall w = (Wall)o;
                    if (CollidesOnTop(w, ref distTop, velocity.Y) && !supportBottom)
                    {
                        collideBottom = true;
                    }
                }
                else if (o is Platform || o is Floor)
                {
                    if (CollidesOnTop(o, ref distTop, velocity.Y))
                    {
                        collideBottom = true;
                    }

                    // This overload has no distance output. Only a Floor hit here sets
                    // collideFloor, which forces onGround even on a ladder.
                    if (CollidesOnTop(o, velocity.Y))
                    {
                        if (o is Floor)
                        {
                            collideFloor = true;
                        }
                    }
                }
                else if (o is Enemy)
                {
                    Enemy e = (Enemy)o;
                    // Landing on a live enemy kills it and bounces the player. Any other contact
                    // also removes the enemy but kills the player.
                    if (CollidesOnTop(o, velocity.Y) && !e.IsDead())
                    {
                        killEnemy = true;
                        e.Kill();
                    }
                    else if (!e.IsDead())
                    {
                        shouldKill = true;
                        e.Kill();
                    }
                }
                else if (o is Spring)
                {
                    if (!supportBottom)
                    {
                        springUp = true;
                    }
                }

                if (o is Wall || o is Spring)
                {
                    if (CollidesOnRight(o, ref dist))
                    {
                        collideR = true;
                    }
                    else if (CollidesOnLeft(o, ref dist))
                    {
                        collideL = true;
                    }
                    else if (!CollidesOnTop(o, velocity.Y))
                    {
                        dist = DistanceOut(o);

                        // A push-out of one pixel or less is ignored, so that standing on a wall
                        // edge does not shove the player sideways.
                        if (Math.Abs(dist) > 1)
                        {
                            if (dist < 0)
                            {
                                collideR = true;
                            }
                            else if (dist > 0)
                            {
                                collideL = true;
                            }
                        }
                    }
                }

                if (o is Wall || o is Spring)
                {
                    if (CollidesOnBottom(o, ref distTop, velocity.Y))
                    {
                        // Correction is only applied when the player is pinched from both sides.
                        // It moves them out vertically by distTop toward gravity.
                        if (collideL && collideR)
                        {
                            if (gravityDown)
                            {
                                rect.Y += distTop;
                            }
                            else
                            {
                                rect.Y -= distTop;
                            }
                            velocity.Y = 0;
                        }
                    }
                }

                if (o is Ladder)
                {
                    collideOnLadder = true;
                    ladderPos = o.Rect.X + o.Rect.Width / 2;
                    if (CollidesOnBottom(o))
                    {
                        supportTop = true;
                    }
                }

                // Pick up keys
                if (o is Key)
                {
                    Key k = (Key)o;
                    // Only one key can be held. A broken or already grabbed key is skipped.
                    if (!k.IsGrabbed() && !k.Broken && key == null)
                    {
                        k.GrabKey();
                        key = k;
                    }
                }
                if (o is Lock)
                {
                    if (key != null)
                    {
                        // The held key is used up on any Lock touched, whether or not that lock
                        // was already open.
                        key.Destroy();
                        key.ReleaseKey();
                        Lock l = (Lock)o;
                        l.Unlock();
                        key = null;
                    }
                }

                // Flip levers
                if (o is Lever)
                {
                    Lever l = (Lever)o;
                    if (keyState.IsKeyDown(Input.up))
                    {
                        l.UpHeld = true;
                    }
                    else
                    {
                        l.UpHeld = false;
                    }

                    if (keyState.IsKeyDown(Input.down))
                    {
                        l.DownHeld = true;
                    }
                    else
                    {
                        l.DownHeld = false;
                    }
                }

                // Run into razors
                if (o is Razor)
                {
                    shouldKill = true;
                }

                // Collect stars
                if (o is Star)
                {
                    Star s = (Star)o;
                    if (!s.Collected)
                    {
                        s.Collect();
                        stars++;
                        idleTimer = -150;   // Makes the level start after collecting a star
                        SoundEngine.PlaySound("collect star", rect.X);      // Star sound
                    }
                }

                // Go through doors
                if (o is Door)
                {
                    if (Colliding(o))
                    {
                        door = (Door)o;
                        overDoor = true;    // lets door be entered
                        doorLink = door.LinkedLevel;
                    }
                }
            }

            // This is so the player doesn't go off screen, it teleports you to 0 or the world border
            if (!(rect.X > 0))
            {
                collideR = true;
                dist = -rect.X;
            }
            if (!(rect.Right < maxRight))
            {
                collideL = true;
                // The extra -1 leaves Right one pixel inside maxRight, so the condition does not
                // trigger again next frame.
                dist = -(rect.Right - maxRight) - 1;
            }

            // move horizontally
            if (collideR) { rect.X += dist; }
            if (collideL) { rect.X += dist; }

            // Player off ground if they're not touching anything underneath them
            if (!collideBottom) { onGround = false; }

            // Touching the ground
            if (collideFloor) { onGround = true; }

            // Hit spring
            if ((springUp && gravityDown && velocity.Y > 0) || (springUp && !gravityDown && velocity.Y < 0))
            {
                if (keyState.IsKeyDown(Input.jump))
                {
                    SoundEngine.PlaySound("high spring", rect.X);
                    if (gravityDown)
                    {
                        rect.Y -= 5;
                        // Holding jump on a spring launches at jumpHeight + 10, which is 26 at a
                        // 480 pixel screen. The 5 pixel nudge lifts the player clear of the
                        // spring's collision.
                        velocity.Y = (float)-jumpHeight - 10; // JUMPHEIGHT + 10
                    }
                    else
                    {
                        rect.Y += 5;
                        velocity.Y = (float)jumpHeight + 10; // JUMPHEIGHT + 10
                    }
                    onGround = false;
                    collideBottom = false;
                }
                else
                {
                    SoundEngine.PlaySound("low spring", rect.X);
                    // A slow touch of magnitude 2 or less gives no bounce. This also keeps the
                    // division above away from a zero velocity.
                    if (Math.Abs(velocity.Y) > 2)
                    {
                        int speed = (int)(3 * (GameConst.ScreenHeight / 480.0));
                        // The bounce reverses velocity and adds maxYVelocity/velocity.Y * speed
                        // against the fall. The integer division gives 23/5*3 = 12 for a fall
                        // speed of 5, giving -17.
                        velocity.Y = -velocity.Y - (maxYVelocity / velocity.Y) * speed;
                    }
                }
            }
            else if (killEnemy)
            {
                if (Math.Abs(velocity.Y) > 2 * (GameConst.ScreenHeight / 480.0) && !onLadder)
                {
                    int speed = (int)(3 * (GameConst.ScreenHeight / 480.0));
                    velocity.Y = -velocity.Y - (maxYVelocity / velocity.Y) * speed;
                }
                else if (onLadder)
                {
                    velocity.Y = 0;
                }
            }

            // died on backlash
            if (shouldKill && alive == 0)
            {
                Kill();
            }

            if (alive == 0)
            {
                // Don't let the player break the ladder mechanics
                if (!onLadder)
                {
                    // walking movement
                    if (keyState.IsKeyDown(Input.left) || keyState.IsKeyDown(Input.right))
                    {
                        if (keyState.IsKeyDown(Input.left) && !collideR)
                        {
                            velocity.X -= (float)agility;
                            if (velocity.X < -maxSpeed)
                            {
                                velocity.X = -maxSpeed;
                            }
                            facingRight = false;
                        }
                        if (keyState.IsKeyDown(Input.right) && !collideL)
                        {
                            velocity.X += (float)agility;
                            if (velocity.X > maxSpeed)
                            {
                                velocity.X = maxSpeed;
                            }
                            facingRight = true;
                        }
                    }
                    else // standing
                    {
                        // skid under acceleration
                        if (velocity.X > 0) { velocity.X -= (float)agility; }
                        if (velocity.X < 0) { velocity.X += (float)agility; }

                        // stops skidding if there is no acceleration
                        if (velocity.X > -0.7 * (GameConst.ScreenHeight / 480.0) && velocity.X < 0.7 * (GameConst.ScreenHeight / 480.0))
                        {
                            velocity.X = 0;
                        }
                    }

                    if (onGround)
                    {
                        if (velocity.X > 0.7 * (GameConst.ScreenHeight / 480.0) || velocity.X < -0.7 * (GameConst.ScreenHeight / 480.0))
                        {
                            sprite.SetAnimation("walk");
                        }
                        else if (sprite.animations[sprite.currentAnimation] != "appear")
                        {
                            if (keyState.IsKeyDown(Input.up))
                            {
                                sprite.SetAnimation("gaze");
                            }
                            else
                            {
                                sprite.SetAnimation("stand");
                            }
                        }
                    }

                    if (sprite.animations[sprite.currentAnimation] == "jump" && velocity.Y >= 0)
                    {
                        sprite.SetAnimation("fall");
                    }
                }
                
                // jumpTimer counts frames with jump held on the ground. A new jump resets it to 0.
                if (keyState.IsKeyDown(Input.jump) && onGround) { jumpTimer++; }

                // jumping
                if (gravityDown)
                {
                    // A Floor lands the player even on a ladder, while other ground only lands
                    // them off a ladder. Moving up by distTop clears any overlap.
                    if ((collideBottom && velocity.Y >= 0 && !onLadder) || (collideFloor && velocity.Y >= 0))
                    {
                        velocity.Y = 0;
                        onGround = true;
                        rect.Y -= distTop;
                    }

                    // A jump needs a fresh press, meaning up last frame and down now, so holding
                    // the key does not bounce repeatedly.
                    if (keyState.IsKeyDown(Input.jump) && oldKeyState.IsKeyUp(Input.jump) && onGround && !onLadder)
                    {
                        onGround = false;
                        velocity.Y = -(float)jumpHeight;
                        rect.Y -= 1;
                        jumpTimer = 0;
                        sprite.SetAnimation("jump"); // animation
                    }
                }
                else
                {
                    if ((collideBottom && velocity.Y <= 0 && !onLadder) || (collideFloor && velocity.Y <= 0))
                    {
                        velocity.Y = 0;
                        onGround = true;
                        rect.Y += distTop;
                    }

                    if (keyState.IsKeyDown(Input.jump) && oldKeyState.IsKeyUp(Input.jump) && onGround && !onLadder)
                    {
                        onGround = false;
                        velocity.Y = (float)jumpHeight;
                        rect.Y += 1;
                        jumpTimer = 0;
                        sprite.SetAnimation("jump"); // animation
                    }
                }

                // gravity
                if (!onGround && !onLadder)
                {
                    // Gravity is added at a tenth of its value per frame, which is 0.9 at 480
                    // pixels, with its sign set by the direction.
                    velocity.Y += (float)(gravity / 10.0);
                    // The cap limits speed both along gravity, a fall, and against it, such as a
                    // rising jump.
                    if (velocity.Y > maxYVelocity)
                    {
                        velocity.Y = maxYVelocity;
                    }
                    else if (velocity.Y < -maxYVelocity)
                    {
                        velocity.Y = -maxYVelocity;
                    }
                }

                // Moving left
                if (collideL && keyState.IsKeyUp(Input.left))
                {
                    velocity.X = 0;
                }
                // Moving right
                if (collideR && keyState.IsKeyUp(Input.right))
                {
                    velocity.X = 0;
                }

                // Apply the velocity
                rect.X += (int)(velocity.X);
                // Casting to int truncates toward zero, so a velocity under 1 in either direction
                // does not move the player.
                rect.Y += (int)(velocity.Y);

                // move up ladder
                if (collideOnLadder && !onLadder)
                {
                    // Grabbing with up needs supportTop, so a player hovering above a ladder
                    // cannot catch it. Grabbing with down needs only overlap.
                    if (keyState.IsKeyDown(Input.up) && supportTop) // doesn't grab ladders when floating above it
                    {
                        onLadder = true;
                        velocity.Y = 0;
                        velocity.X = 0;
                    }
                    else if (keyState.IsKeyDown(Input.down)) // grabs ladder when pressing down
                    {
                        onLadder = true;
                        velocity.Y = 0;
                        velocity.X = 0;
                    }
                }

                if (onLadder) { LadderMove(ladderPos); }

                // leaves the ladder
                if (!collideOnLadder) { onLadder = false; }
            }
            else
            {
                // The dead state lasts respawnTime frames, which is 80, and then Respawn runs on
                // the following frame.
                if (spawnTimer < respawnTime)
                {
                    spawnTimer++;
                }
                else
                {
                    Respawn();
                }
            }

            // Play animation for things like falling and idling
            if (!onLadder)
            {
                sprite.Play();
            }
        }

        // Moves the player on a ladder
        public void LadderMove(int ladderPos)
        {
            // Gets hanging animation on the ladder
            if (onLadder)
            {
                sprite.SetAnimation("climb");
                // The climb animation pauses while vertical speed is below 1, so the player hangs
                // still.
                if (velocity.Y > -1 && velocity.Y < 1)
                {
                    sprite.Pause();
                }
                else
                {
                    sprite.Play();
                }
            }

            // Centers the player
            if (rect.X + (rect.Width / 2) > ladderPos + 1)
            {
                rect.X -= 2;
            }
            else if (rect.X + (rect.Width / 2) < ladderPos - 1)
            {
                rect.X += 2;
            }

            // Moves up or down the ladder
            if (keyState.IsKeyDown(Input.up) || keyState.IsKeyDown(Input.down))
            {
                // Each frame adds agility until the speed limit is passed, so the final speed can
                // go past maxLadderSpeed by up to one agility step.
                if (keyState.IsKeyDown(Input.up) && velocity.Y > -maxLadderSpeed)
                {
                    velocity.Y -= (float)agility;
                }
                else if (keyState.IsKeyDown(Input.down) && velocity.Y < maxLadderSpeed)
                {
                    velocity.Y += (float)agility;
                }
            }
            else // stops on ladder
            {
                if (velocity.Y > 0) { velocity.Y -= (float)agility; }
                if (velocity.Y < 0) { velocity.Y += (float)agility; }

                // stops skidding if there is no acceleration
                if (velocity.Y > -0.2 * (GameConst.ScreenHeight / 480.0) && velocity.Y < 0.2 * (GameConst.ScreenHeight / 480.0))
                {
                    velocity.Y = 0;
                }
            }

            // Lets player climb off ladder
            if (keyState.IsKeyDown(Input.jump))
            {
                onLadder = false;
            }
            // Gets off only if on the floor
            else if ((keyState.IsKeyDown(Input.left) || keyState.IsKeyDown(Input.right)) && onGround)
            {
                onLadder = false;
            }
        }

        private void Respawn()
        {
            // The key is released first, while the player still stands where they died. Then the
            // position is reset.
            ReleaseKey();
            spawnTimer = 0;
            alive = 0;

            // Respawn at the last checkpoint
            rect.X = currentCheckpoint;
            // Respawning keeps the starting Y and the checkpoint X. It does not use a checkpoint
            // height.
            rect.Y = initY;
            sprite.SetAnimation("appear");

            // stop motion
            velocity.X = 0;
            velocity.Y = 0;
        }

        // Kills the player. This triggers another method, Respawn, when spawnTimer reaches respawnTime
        private void Kill()
        {
            if (alive == 0)
            {
                alive = 1;
                SoundEngine.PlaySound("death", rect.X);
            }
        }

        // Mirrors the player with itself!
        public void SwitchClone()
        {
            // Reflecting about the screen height maps Bottom to the new Top. On a 480 pixel
            // screen, a rectangle spanning 400 to 450 becomes 30 to 80. Velocity is flipped so the
            // motion mirrors too.
            rect.Y = GameConst.ScreenHeight - rect.Bottom; // Continuous Mirror
            velocity.Y = -velocity.Y;
        }

        // Moves the player to a new x position
        public void SwitchClone2(int position)
        {
            rect.X = position;
        }

        // Tells if the player is dead
        public bool IsDead()
        {
            if (alive == 0)
            {
                return false;
            }
            return true;
        }

        // Draws the translucent mirror clone
        public void DrawClone(SpriteBatch spriteBatch)
        {
            Rectangle r = new Rectangle(rect.X, GameConst.ScreenHeight - rect.Bottom, rect.Width, rect.Height);
            // This draws at the same reflection SwitchClone would apply, flipped in both facing
            // and gravity.
            sprite.Draw(spriteBatch, texture, r, new Color(50, 100, 50, 100), !facingRight, gravityDown); // Continuous Mirror
        }

        // Draws the mirror clone 2
        public void DrawClone2(SpriteBatch spriteBatch, int lvlWidth)
        {
            // The second clone is mirrored horizontally across the level width, using the left
            // edge rather than the right.
            Rectangle r = new Rectangle(lvlWidth - rect.X, rect.Y, rect.Width, rect.Height);
            sprite.Draw(spriteBatch, texture, r, new Color(50, 100, 50, 100), facingRight, !gravityDown); // Continuous Mirror
        }

        // Draws the player and the door arrow
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive == 0)
            {
                base.Draw(spriteBatch); // The player sprite
            }


            if (overDoor)
            {
                // The arrow is drawn at half its texture size on a 480 pixel screen and full size
                // on a 960 pixel screen, centred a fortieth of the screen above the player.
                int arrowDim = (int)(GameConst.upArrow.Width * (GameConst.ScreenHeight / 960.0));
                Rectangle r = new Rectangle(rect.X + rect.Width / 2 - arrowDim / 2,
                                            rect.Y - arrowDim - GameConst.ScreenHeight / 40,
                                            arrowDim,
                                            arrowDim);
                spriteBatch.Draw(GameConst.upArrow, r, Color.White);
            }
        }

        // Draws the player's hat animation
        public void DrawHat(SpriteBatch spriteBatch)
        {
            // Draws the hat above the player
            Rectangle r = new Rectangle(rect.X, rect.Top - GameConst.ScreenHeight / 240, rect.Width, rect.Height);
            // Offset up by one 240th of the screen height.
            hatSprite.Draw(spriteBatch, hatTexture, r, Color.White, !facingRight, !gravityDown);
        }
    }
}
