/*
 * A blade that kills the player and enemies that touch it (Player.Move, Enemy.Update).
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class Razor : Object
    {
        public Razor(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {
            rect.Width = GameConst.ScreenHeight / 12;
            rect.Height = GameConst.ScreenHeight / 12;
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }
    }
}
