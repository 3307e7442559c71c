/*
 * A platform that a lever with the same ID slides left and right between min and max, given like
 * its position for a 480-pixel-high screen. currPos holds its X.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    class PlatformHorizontal : Platform
    {
        private int id;
        private int min;
        private int max;
        private int step = (int)(4 * (GameConst.ScreenHeight / 480.0));

        public PlatformHorizontal(Texture2D tex, int startLayer, int x, int y, int id, int min, int max, bool ignore) : base(tex, startLayer, x, y)
        {
            this.id = id;
            this.min = (int)(min * (GameConst.ScreenHeight / 480.0));
            this.max = (int)(max * (GameConst.ScreenHeight / 480.0));
            ignorePlatform = ignore;
            currPos = rect.X;
        }

        public int ID
        {
            get { return id; }
        }

        public bool AtMaxRight()
        {
            return currPos + step > max;
        }

        public bool AtMaxLeft()
        {
            return currPos - step < min;
        }

        // Moves right
        public void MoveUp()
        {
            currPos += step;
            rect.X = currPos;
        }

        // Moves left
        public void MoveDown()
        {
            currPos -= step;
            rect.X = currPos;
        }
    }
}
