/*
 * Cuts a sprite sheet into columns by rows frames, numbered left to right and then top to bottom,
 * and plays named runs of them. A run covers frames start to end - 1 and shows each frame for delay
 * updates; a negative loop value repeats it, any other value plays it once and holds its last frame.
 */
namespace Asterism
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Animation
    {
        private Texture2D texture;
        private int columns;
        private int rows;

        /// <summary>
        /// Names, first frames, end frames, loop values and delays share one index per animation,
        /// in the order they were added.
        /// </summary>
        public List<string> animations = new List<string>();
        private List<int> startFrame = new List<int>();
        public List<int> endFrame = new List<int>();
        private List<int> loop = new List<int>();
        private List<int> delay = new List<int>();

        public int currentAnimation = 0;
        public int currentFrame = 0;

        private int timer = 0;
        private bool playing = true;

        public Animation(Texture2D tex, int columns, int rows)
        {
            texture = tex;
            this.columns = columns;
            this.rows = rows;
        }

        public Texture2D Texture
        {
            get { return texture; }
        }

        public void AddAnimation(int start, int end, string name, int loop, int delay)
        {
            animations.Add(name);
            startFrame.Add(start);
            endFrame.Add(end);
            this.loop.Add(loop);
            this.delay.Add(delay);

            // The first animation added is the current one until SetAnimation is called.
            if (animations.Count == 1)
            {
                currentFrame = start;
            }
        }

        /// <summary>
        /// Starts the named animation at its first frame; does nothing when it is already current.
        /// </summary>
        public void SetAnimation(string name)
        {
            int i = animations.IndexOf(name);
            if (i != -1 && i != currentAnimation)
            {
                currentAnimation = i;
                currentFrame = startFrame[i];
                timer = 0;
            }
        }

        public void SetFrame(int frame)
        {
            currentFrame = frame;
            timer = 0;
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Update()
        {
            if (!playing)
            {
                return;
            }

            timer++;
            if (timer >= delay[currentAnimation])
            {
                timer = 0;
                if (currentFrame < endFrame[currentAnimation] - 1)
                {
                    currentFrame++;
                }
                else if (loop[currentAnimation] < 0)
                {
                    currentFrame = startFrame[currentAnimation];
                }
            }
        }

        public Rectangle GetSourceRect()
        {
            int width = texture.Width / columns;
            int height = texture.Height / rows;
            return new Rectangle((currentFrame % columns) * width, (currentFrame / columns) * height, width, height);
        }

        public void Draw(SpriteBatch spriteBatch, Texture2D tex, Rectangle dest, Color color, bool flipHorizontally, bool flipVertically)
        {
            spriteBatch.Draw(tex, dest, GetSourceRect(), color, 0, Vector2.Zero, Flip(flipHorizontally, flipVertically), 0);
        }

        // The SpriteEffects that mirror a frame; Particle's translucent copies use it too.
        public static SpriteEffects Flip(bool horizontally, bool vertically)
        {
            SpriteEffects effects = SpriteEffects.None;
            if (horizontally)
            {
                effects |= SpriteEffects.FlipHorizontally;
            }
            if (vertically)
            {
                effects |= SpriteEffects.FlipVertically;
            }
            return effects;
        }
    }
}
