/*
 * Places a ladder sprite whose size is a fixed fraction of the screen height.
 */
namespace Asterism
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Ladder : Object
    {
        public Ladder(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {
            rect.Width = (int)(GameConst.ScreenHeight / 10.6);
            rect.Height = GameConst.ScreenHeight / 24;
            // Positions are given for a 480-pixel-high layout and scaled to the real screen
            // height; with ScreenHeight 720, y = 100 becomes 150.
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }
    }
}
