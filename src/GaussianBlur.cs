namespace Asterism
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Content;
    using System;

    /// <summary>
    /// Two-pass gaussian blur post-processing effect.
    /// </summary>
    public class GaussianBlur
    {
        Game game;

        Effect effect;

        int radius;

        float amount;

        float sigma;

        float[] kernel;

        Vector2[] offsetsHoriz;

        Vector2[] offsetsVert;

        /// <summary>
        /// Gets the blur radius.
        /// </summary>
        public int Radius
        {
            get
            {
                return radius;
            }
        }

        /// <summary>
        /// Gets the blur amount.
        /// </summary>
        public float Amount
        {
            get
            {
                return amount;
            }
        }

        /// <summary>
        /// Gets the blur sigma.
        /// </summary>
        public float Sigma
        {
            get
            {
                return sigma;
            }
        }

        /// <summary>
        /// Gets the computed gaussian blur kernel.
        /// </summary>
        public float[] Kernel
        {
            get
            {
                return kernel;
            }
        }

        /// <summary>
        /// Gets the computed gaussian blur horizontal pass texture offset values.
        /// </summary>
        public Vector2[] TextureOffsetsX
        {
            get
            {
                return offsetsHoriz;
            }
        }

        /// <summary>
        /// Gets the computed gaussian blur vertical pass texture offset values.
        /// </summary>
        public Vector2[] TextureOffsetsY
        {
            get
            {
                return offsetsVert;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaussianBlur"/> class.
        /// </summary>
        public GaussianBlur()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaussianBlur"/> class.
        /// </summary>
        /// <param name="game">The game.</param>
        public GaussianBlur(Game game)
        {
            this.game = game;

            try
            {
                this.effect = game.Content.Load<Effect>(@"Effects\GaussianBlur");
            }
            catch (ContentLoadException)
            {
                // The compiled blur effect file must be in the root of the content directory.
                this.effect = game.Content.Load<Effect>(@"GaussianBlur");
            }
        }

        /// <summary>
        /// Computes the gaussian blur filter kernel.
        /// </summary>
        /// <param name="blurRadius">Blur radius in pixels.</param>
        /// <param name="blurAmount">Blur amount.</param>
        public void ComputeKernel(int blurRadius, float blurAmount)
        {
            this.radius = blurRadius;
            this.amount = blurAmount;

            // Holds 2 * radius + 1 taps, one per pixel offset from -radius to +radius; radius 3
            // gives 7 weights, with the centre tap at index 3.
            kernel = new float[radius * 2 + 1];

            // A larger amount gives a smaller sigma and so a sharper falloff; radius 4 with amount
            // 2 gives sigma 2. An amount of zero makes sigma infinite or NaN.
            sigma = radius / amount;

            float twoSigmaSquare = 2.0f * sigma * sigma;
            // This is the gaussian normalising factor. It cancels out in the division by total
            // below, so it only scales the values before that division.
            float sigmaRoot = (float)Math.Sqrt(twoSigmaSquare * Math.PI);
            float total = 0.0f;
            float distance = 0.0f;
            int index = 0;

            // The index i + radius shifts the signed offset to a zero-based slot, so -radius lands
            // at 0 and +radius lands at 2 * radius.
            for (int i = -radius; i <= radius; ++i)
            {
                distance = i * i;
                index = i + radius;
                kernel[index] = (float)Math.Exp(-distance / twoSigmaSquare) / sigmaRoot;
                total += kernel[index];
            }

            // Dividing by the sum makes the weights add to 1, so the blur neither brightens nor
            // darkens the image however the kernel is cut off at the radius.
            for (int i = 0; i < kernel.Length; ++i)
                kernel[i] /= total;
        }

        /// <summary>
        /// Computes texture coordinate offsets to be used in gaussian blur pass.
        /// This method assumes the blur will be performed in two seperate passes
        /// (horizontal and vertical).
        /// </summary>
        /// <param name="textureWidth">Source texture width.</param>
        /// <param name="textureHeight">Source texture height.</param>
        public void ComputeOffsets(float textureWidth, float textureHeight)
        {
            // These arrays must have the same length as the kernel, so ComputeKernel has to run
            // first; otherwise radius is 0 and only a single tap is built.
            offsetsHoriz = new Vector2[radius * 2 + 1];

            offsetsVert = new Vector2[radius * 2 + 1];

            int index = 0;
            // One texel in texture-coordinate space. A 640 pixel wide texture gives a step of
            // 1/640 per tap.
            float xOffset = 1.0f / textureWidth;
            float yOffset = 1.0f / textureHeight;

            for (int i = -radius; i <= radius; ++i)
            {
                index = i + radius;
                // The horizontal pass samples only along x and the vertical pass only along y.
                // Splitting the blur this way needs 2n samples per pixel instead of n squared.
                offsetsHoriz[index] = new Vector2(i * xOffset, 0.0f);
                offsetsVert[index] = new Vector2(0.0f, i * yOffset);
            }
        }

        /// <summary>
        /// Performs a gaussian blur filter pass on the srcTexture and outputs the
        /// result to renderTarget.
        /// </summary>
        /// <param name="srcTexture">The source texture.</param>
        /// <param name="renderTarget1">The first render target</param>
        /// <param name="renderTarget2">The second render target.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <returns>The blurred texture.</returns>
        public Texture2D PerformGaussianBlur(Texture2D srcTexture, RenderTarget2D renderTarget1, RenderTarget2D renderTarget2, SpriteBatch spriteBatch)
        {
            // Only reachable through the parameterless constructor, which never loads the effect.
            if (effect == null)
                throw new System.InvalidOperationException("GaussianBlur.fx effect not loaded.");

            Texture2D outputTexture = null;
            Rectangle region = new Rectangle(0, 0, srcTexture.Width, srcTexture.Height);
            Rectangle region1 = new Rectangle(0, 0, renderTarget1.Width, renderTarget1.Height);
            Rectangle region2 = new Rectangle(0, 0, renderTarget2.Width, renderTarget2.Height);

            // Perform horizontal Gaussian blur.
            game.GraphicsDevice.SetRenderTarget(renderTarget1);
            // Both passes share this technique and the weights. Only the source texture and the
            // offset set change between the passes.
            effect.CurrentTechnique = effect.Techniques["GaussianBlur"];

            effect.Parameters["weights"].SetValue(kernel);
            effect.Parameters["colorMapTexture"].SetValue(srcTexture);
            effect.Parameters["offsets"].SetValue(offsetsHoriz);

            spriteBatch.Begin(SpriteSortMode.Deferred,
                              BlendState.Opaque,
                              null,
                              null,
                              null,
                              effect);

            // Drawing into region1 stretches the source to the size of renderTarget1 if the two
            // sizes differ.
            spriteBatch.Draw(srcTexture, region1, Color.White);
            spriteBatch.End();

            // Perform vertical Gaussian blur.
            game.GraphicsDevice.SetRenderTarget(renderTarget2);
            // Once the first pass is finished, renderTarget1 is the input of the second pass. It
            // can only be sampled after the device has switched to another target.
            outputTexture = renderTarget1;
            effect.Parameters["colorMapTexture"].SetValue(outputTexture);
            effect.Parameters["offsets"].SetValue(offsetsVert);

            spriteBatch.Begin(SpriteSortMode.Deferred,
                              BlendState.Opaque,
                              null,
                              null,
                              null,
                              effect);
            spriteBatch.Draw(outputTexture, region2, Color.White);
            spriteBatch.End();

            // Restoring the back buffer lets the caller draw the returned texture to the screen.
            game.GraphicsDevice.SetRenderTarget(null);
            outputTexture = renderTarget2;

            return outputTexture;
        }
    }
}
