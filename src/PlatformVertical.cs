/*
 * A platform that a lever with the same ID raises and lowers between min and max, given like its
 * position for a 480-pixel-high screen. currPos holds its Y.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class PlatformVertical : Platform
    {
        private int id;
        private int min;
        private int max;
        private int step = (int)(4 * (GameConst.ScreenHeight / 480.0));

        public PlatformVertical(Texture2D tex, int startLayer, int x, int y, int id, int min, int max, bool ignore) : base(tex, startLayer, x, y)
        {
            this.id = id;
            this.min = (int)(min * (GameConst.ScreenHeight / 480.0));
            this.max = (int)(max * (GameConst.ScreenHeight / 480.0));
            ignorePlatform = ignore;
            currPos = rect.Y;
        }

        public int ID
        {
            get { return id; }
        }

        public bool AtMaxTop()
        {
            return currPos - step < min;
        }

        public bool AtMaxBottom()
        {
            return currPos + step > max;
        }

        public void MoveUp()
        {
            currPos -= step;
            rect.Y = currPos;
        }

        public void MoveDown()
        {
            currPos += step;
            rect.Y = currPos;
        }
    }
}
