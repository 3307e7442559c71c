/*
 * An invisible block the size of a wall tile; its texture is the transparent "blank" asset.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class Celing : Object
    {
        public Celing(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {
            rect.Width = (int)(GameConst.ScreenHeight / 9.6);
            rect.Height = GameConst.ScreenHeight / 12;
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));
        }
    }
}
