/*
 * Places a wall block scaled from file coordinates like the other level objects, and stores its
 * bool in the inherited ignorePlatform field.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Asterism
{
    class Wall : Object
    {
        public Wall(Texture2D tex, int startLayer, int x, int y, bool ignore) : base (tex, startLayer)
        {
            // On a 480-pixel-high screen this gives a 50 by 40 block.
            rect.Width = (int)(GameConst.ScreenHeight / 9.6);
            rect.Height = GameConst.ScreenHeight / 12;

            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            ignorePlatform = ignore;

            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }
    }
}
