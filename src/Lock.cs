/*
 * Draws a wall piece that stays locked until its unlock animation has played to a set frame.
 * Unlock only starts the animation. The locked flag clears later, during an Update that sees the
 * animation at that frame.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Lock : Wall
    {
        /// <summary>
        /// Starts true; only Update can clear it, and nothing shown here sets it back to true.
        /// </summary>
        bool locked = true;
        public Lock(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer, x, y, false)
        {
            // These sizes and the scaled position replace whatever the Wall constructor set.
            rect.Width = (int)(GameConst.ScreenHeight / 9.6);
            rect.Height = GameConst.ScreenHeight / 3;
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            sprite = new Animation(tex, 3, 6);
            sprite.AddAnimation(0, 3, "default", -5, 4);
            sprite.AddAnimation(3, 19, "unlock", -5, 6);
        }

        /// <summary>
        /// IsLocked keeps returning true after this call until an Update sees the end frame.
        /// </summary>
        public void Unlock()
        {
            sprite.SetAnimation("unlock");
        }

        public override void Update(bool gd, bool gravEnabled)
        {
            base.Update(gd, gravEnabled);
            // The flag clears only if Update runs while the animation state reports index 1 at
            // frame 18.
            if (sprite.currentAnimation == 1 && sprite.currentFrame == 18)
            {
                locked = false;
            }
        }

        public bool IsLocked()
        {
            return locked;
        }
    }
}
