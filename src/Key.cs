/*
 * A key that falls toward its gravity and rests on walls, platforms and floors until the player
 * picks it up. The player carries it over their head; touching a lock with it uses it up.
 */
namespace Asterism
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Key : Object
    {
        private Point startPos;
        private float velocity = 0;
        private double gravity = 9 * (GameConst.ScreenHeight / 480.0);
        private bool grabbed = false;
        private bool broken = false;

        public Key(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {
            rect.Width = GameConst.ScreenHeight / 20;
            rect.Height = GameConst.ScreenHeight / 20;
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));
            startPos = rect.Location;

            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }

        // A used-up key is no longer drawn, held or grabbed
        public bool Broken
        {
            get { return broken; }
        }

        /// <summary>
        /// Unless held, falls and lands as Enemy does, ending one pixel into the surface so that a
        /// lever platform still sees it riding.
        /// </summary>
        public void Update(List<Object> collisions)
        {
            if (grabbed || broken)
            {
                velocity = 0;
                return;
            }

            bool collidingWithTop = false;
            int correctiveHeight = 0;
            foreach (Object obj in collisions)
            {
                if ((obj is Wall || obj is Floor || obj is Platform) && Colliding(obj))
                {
                    if (CollidesOnTop(obj, ref correctiveHeight, velocity))
                    {
                        collidingWithTop = true;
                        break;
                    }
                }
            }

            // Gravity pulls toward positive velocity when down and negative when up
            if (collidingWithTop && (gravityDown ? velocity >= 0 : velocity <= 0))
            {
                velocity = 0;
                rect.Y += gravityDown ? -correctiveHeight : correctiveHeight;
            }
            else if (!collidingWithTop)
            {
                velocity += (float)((gravityDown ? gravity : -gravity) / 10);
            }

            rect.Y += (int)velocity;
        }

        // Back to its starting place, no longer held
        public void ResetPos()
        {
            rect.Location = startPos;
            velocity = 0;
            grabbed = false;
        }

        public bool IsGrabbed()
        {
            return grabbed;
        }

        public void GrabKey()
        {
            grabbed = true;
        }

        public void ReleaseKey()
        {
            grabbed = false;
        }

        public void Destroy()
        {
            broken = true;
            grabbed = false;
        }

        // Centres the key on x with its bottom at y
        public void UpdatePos(int x, int y)
        {
            rect.X = x - rect.Width / 2;
            rect.Y = y - rect.Height;
        }

        // Lever platforms move a riding key by their own step
        public void MoveUp()
        {
            rect.Y -= (int)(4 * (GameConst.ScreenHeight / 480.0));
        }

        public void MoveDown()
        {
            rect.Y += (int)(4 * (GameConst.ScreenHeight / 480.0));
        }

        public void MoveLeft()
        {
            rect.X -= (int)(4 * (GameConst.ScreenHeight / 480.0));
        }

        public void MoveRight()
        {
            rect.X += (int)(4 * (GameConst.ScreenHeight / 480.0));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!broken)
            {
                base.Draw(spriteBatch);
            }
        }
    }
}
