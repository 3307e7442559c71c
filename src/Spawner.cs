/*
 * Places a spawner platform in the level and gives off short-lived red particles from its centre.
 * The constructors convert a position given for a 480-pixel-high screen to the current screen,
 * size the platform from screen height, then set up the sprite animation. Each GenerateNewParticle
 * call adds one particle; Update moves and expires them, and Draw renders them after the spawner.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Asterism
{
    class Spawner : Object
    {
        // Variables
        private int id, spawnTime;
        private bool defaultRight = true;
        /// <summary>
        /// Live particles; each is removed once its TTL reaches zero.
        /// </summary>
        private List<Particle> particles = new List<Particle>();
        private Random random = new Random();

        // Get/Set
        public int ID
        {
            get { return id; }
        }
        public int SpawnTime
        {
            get { return spawnTime; }
        }
        /// <summary>
        /// Bottom centre of the rectangle; rect (100, 200, 135, 30) gives (167, 230).
        /// </summary>
        public Vector2 Position
        {
            get { return new Vector2(rect.X + rect.Width / 2, rect.Y + rect.Height); }
        }
        public bool DefaultDirectionRight
        {
            get { return defaultRight; }
        }

        // Constructors
        public Spawner(
            Texture2D tex,
            int startLayer,
            int x, int y,
            int id) : base(tex, startLayer)
        {
            // Size depends only on screen height: at 720 the width is (int)(720 / 5.3) = 135 and
            // the height is 720 / 24 = 30.
            rect.Width = (int)(GameConst.ScreenHeight / 5.3);
            rect.Height = GameConst.ScreenHeight / 24;

            // Coordinates are scaled by height alone, so x = 100 becomes 150 on a 720-high screen.
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            this.id = id;
            spawnTime = 100;
            defaultRight = true;

            Initialize(tex);
        }

        /// <summary>
        /// A five-argument call binds to the first constructor, because C# prefers the overload
        /// that needs no default values. This one is chosen when an int spawn time follows the id.
        /// </summary>
        public Spawner(
            Texture2D tex,
            int startLayer,
            int x, int y,
            int id,
            int spawnTime = 100) : base(tex, startLayer)
        {
            rect.Width = (int)(GameConst.ScreenHeight / 5.3);
            rect.Height = GameConst.ScreenHeight / 24;

            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            this.id = id;
            this.spawnTime = spawnTime;
            defaultRight = true;

            Initialize(tex);
        }

        /// <summary>
        /// Chosen when a bool direction follows the id.
        /// </summary>
        public Spawner(
            Texture2D tex,
            int startLayer,
            int x, int y,
            int id,
            bool dir = true) : base(tex, startLayer)
        {
            rect.Width = (int)(GameConst.ScreenHeight / 5.3);
            rect.Height = GameConst.ScreenHeight / 24;

            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            this.id = id;
            spawnTime = 100;
            defaultRight = dir;

            Initialize(tex);
        }

        public Spawner(
            Texture2D tex,
            int startLayer,
            int x, int y,
            int id,
            int spawnTime,
            bool dir) : base(tex, startLayer)
        {
            rect.Width = (int)(GameConst.ScreenHeight / 5.3);
            rect.Height = GameConst.ScreenHeight / 24;

            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            this.id = id;
            this.spawnTime = spawnTime;
            defaultRight = dir;

            Initialize(tex);
        }

        // Loads the animations, uses spawner sprite sheet
        public void Initialize(Texture2D tex)
        {
            sprite = new Animation(tex, 1, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
        }

        // Adds a new particle to the particle list
        public void GenerateNewParticle()
        {
            // Flips the vertical launch when gravity points up, so particles are always thrown
            // against gravity.
            int gravitySign = 1;
            if (!gravityDown)
                gravitySign = -1;

            Texture2D particleTexture = GameConst.particleTexture;
            Vector2 position = new Vector2(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            // X speed lies in [-3, 3) and Y in (-12, 0], then Y is multiplied by the gravity sign.
            Vector2 velocity = new Vector2((float)(random.NextDouble() * 6 - 3), gravitySign * (float)(random.NextDouble() * -12));
            float angle = 0;
            float angularVelocity = 0;
            // Only the red channel is random, so every particle is a shade between black and full
            // red.
            Color color = new Color((float)random.NextDouble(), 0, 0);
            float size = (float)random.NextDouble() / 2;
            // Lifetime is 20 to 91 updates, since Next(72) returns 0 to 71.
            int ttl = 20 + random.Next(72);
            bool spin = true;

            particles.Add(new Particle(particleTexture, position, velocity, angle, angularVelocity, color, size, ttl, spin));
        }

        public override void Update(bool gd, bool gravEnabled)
        {
            base.Update(gd, gravEnabled);
            // Decrementing i after RemoveAt keeps the loop from skipping the particle that moves
            // into the freed slot.
            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Update();
                if (particles[i].TTL <= 0)
                {
                    particles.RemoveAt(i);
                    i--;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Particles are drawn in front only when the spawner is on layer 1.
            bool particlesInFront = false;
            if (currLayer == 1)
                particlesInFront = true;

            for (int i = 0; i < particles.Count; i++)
                particles[i].Draw(spriteBatch, particlesInFront);
        }
    }
}
