/*
 * A collectable star; once collected it is no longer drawn.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class Star : Object
    {
        private bool collected = false;

        /// <summary>
        /// Map coordinates are scaled by 1.5 at 720 pixels high, so x 300 becomes 450; the star is
        /// 48 pixels square.
        /// </summary>
        public Star(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {
            rect.Width = GameConst.ScreenHeight / 15;
            rect.Height = GameConst.ScreenHeight / 15;
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            // Three frames stacked in one column, looped, each shown for four updates.
            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }

        public bool Collected
        {
            get { return collected; }
        }

        /// <summary>
        /// Only sets the flag, so a second call changes nothing.
        /// </summary>
        public void Collect()
        {
            collected = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!collected)
            {
                base.Draw(spriteBatch);
            }
        }
    }
}
