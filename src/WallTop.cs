/*
 * A tall wall piece that hangs from the top of the screen down to its scaled y. Object tells it
 * apart by type so that nothing lands on it.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class WallTop : Wall
    {
        public WallTop(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer, x, y, false)
        {
            rect.Height = rect.Y;
            rect.Y = 0;
        }
    }
}
