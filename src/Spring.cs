/*
 * A spring pad; Player.Move bounces the player off it and treats its sides like a wall's.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class Spring : Object
    {
        public Spring(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {
            rect.Width = (int)(GameConst.ScreenHeight / 9.6);
            rect.Height = GameConst.ScreenHeight / 24;
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }
    }
}
