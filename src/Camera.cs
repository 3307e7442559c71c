/*
 * Holds the world point shown at the centre of the screen and turns it into the matrices that
 * SpriteBatch draws the level and the parallax backdrop with.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework;
    class Camera
    {
        /// <summary>
        /// The world point at the screen centre; it starts at 0,0 and GameWorld moves it.
        /// </summary>
        public Vector2 pos;

        private Vector2 halfScreen;

        public Camera(GraphicsDeviceManager graphics)
        {
            halfScreen = new Vector2(graphics.PreferredBackBufferWidth / 2, graphics.PreferredBackBufferHeight / 2);
        }

        public Matrix getTransformation()
        {
            return Matrix.CreateTranslation(halfScreen.X - pos.X, halfScreen.Y - pos.Y, 0);
        }

        /// <summary>
        /// The camera's travel from its start, divided by n, so a larger n moves a layer slower.
        /// </summary>
        public Matrix getTransformation(int n)
        {
            return Matrix.CreateTranslation((halfScreen.X - pos.X) / n, (halfScreen.Y - pos.Y) / n, 0);
        }
    }
}
