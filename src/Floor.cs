/*
 * The ground strip, a tenth of the screen high, along the bottom of the screen, or along the top
 * for a level whose gravity flips. It reaches far enough right to span any level.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class Floor : Object
    {
        public Floor(Texture2D tex, bool bottom) : base(tex, 0)
        {
            rect.Width = GameConst.ScreenWidth * 100;
            rect.Height = GameConst.ScreenHeight / 10;
            rect.X = 0;
            // The Player starts standing on the top of the bottom strip.
            rect.Y = bottom ? GameConst.ScreenHeight - GameConst.ScreenHeight / 10 : 0;

            sprite = new Animation(tex, 1, 1);
            sprite.AddAnimation(0, 1, "default", -5, 4);
        }
    }
}
