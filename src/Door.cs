/*
 * Places a door sprite sized and positioned relative to the screen height, which carries the name
 * of the level it links to. Update and Draw pass straight through to the base object.
 */
namespace Asterism
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Door : Object
    {
        /// <summary>
        /// The level name given at construction; it stays empty only if an empty string was passed
        /// in.
        /// </summary>
        string levelLink = "";
        public Door(Texture2D tex, int startLayer, int x, int y, string level) : base(tex, startLayer)
        {
            rect.Width = GameConst.ScreenHeight / 8;
            rect.Height = GameConst.ScreenHeight / 7;
            // Coordinates are in a 480-high layout scaled to the screen, so x = 240 with
            // ScreenHeight 960 becomes 480.
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));
            levelLink = level;

            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }

        /// <summary>
        /// Read-only access to the level name stored in the constructor.
        /// </summary>
        public string LinkedLevel
        {
            get { return levelLink; }
        }

        public override void Update(bool gd, bool gravEnabled)
        {
            base.Update(gd, gravEnabled);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
