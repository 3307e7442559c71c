/*
 * A short-lived sprite that drifts by a fixed velocity, turns when spin is set and is dropped by
 * its owner once its TTL, counted in updates, runs out.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Particle
    {
        private Texture2D texture;
        private Vector2 position;
        private Vector2 velocity;
        private float angle;
        private float angularVelocity;
        private Color color;
        private float size;
        private int ttl;
        private bool spin;

        public Particle(Texture2D texture, Vector2 position, Vector2 velocity, float angle, float angularVelocity, Color color, float size, int ttl, bool spin)
        {
            this.texture = texture;
            this.position = position;
            this.velocity = velocity;
            this.angle = angle;
            this.angularVelocity = angularVelocity;
            this.color = color;
            this.size = size;
            this.ttl = ttl;
            this.spin = spin;
        }

        public int TTL
        {
            get { return ttl; }
        }

        public void Update()
        {
            ttl--;
            position += velocity;
            if (spin)
            {
                angle += angularVelocity;
            }
        }

        /// <summary>
        /// Draws the whole texture centred on the position; front particles get the nearest layer
        /// depth, which only a batch sorted by depth uses. The game draws in call order.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool front)
        {
            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            spriteBatch.Draw(texture, position, null, color, angle, origin, size, SpriteEffects.None, front ? 0 : 1);
        }

        /// <summary>
        /// Draws a translucent copy of the owner's current frame, size pixels square, flipped like
        /// the owner.
        /// </summary>
        public void DrawTrans(SpriteBatch spriteBatch, Rectangle source, bool flipH, bool flipV, int width, int size)
        {
            Rectangle dest = new Rectangle((int)position.X - size / 2, (int)position.Y - size / 2, size, size);
            spriteBatch.Draw(texture, dest, source, color * 0.5f, angle, Vector2.Zero, Animation.Flip(flipH, flipV), 0);
        }
    }
}
