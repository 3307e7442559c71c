/*
 * Draws a layered background in which each texture is scaled to the screen height, keeping its
 * aspect ratio, and then tiled five times across. Each layer gets its own SpriteBatch pass,
 * because each pass uses a different camera transformation chosen by the layer's index. The three
 * parallel lists share one index per layer, so every constructor fills them in the same order.
 */
namespace Asterism
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    class Backdrop
    {
        /// <summary>
        /// Holds each layer's scaled width and height; index i lines up with textures[i] and
        /// positions[i].
        /// </summary>
        List<Rectangle> layers = new List<Rectangle>();
        List<Texture2D> textures = new List<Texture2D>();
        /// <summary>
        /// Horizontal offset of each layer's first tile; every constructor starts these at zero.
        /// </summary>
        List<double> positions = new List<double>();
        double speed = 1;
        public Backdrop(Texture2D tex1)
        {
            textures.Add(tex1);
            positions.Add(0);
            // The width is divided by the ratio of texture height to screen height, so the height
            // maps exactly to ScreenHeight and the width keeps its proportion. For example, a
            // 1600x800 texture with ScreenHeight 480 gives a ratio of 1.666…, so the width is 960,
            // truncated to an int.
            layers.Add(new Rectangle(0, 0, (int)(tex1.Width / ((double)tex1.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
        }

        public Backdrop(Texture2D tex1, Texture2D tex2)
        {
            textures.Add(tex1);
            textures.Add(tex2);
            positions.Add(0);
            positions.Add(0);
            layers.Add(new Rectangle(0, 0, (int)(tex1.Width / ((double)tex1.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
            layers.Add(new Rectangle(0, 0, (int)(tex2.Width / ((double)tex2.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
        }

        public Backdrop(Texture2D tex1, Texture2D tex2, Texture2D tex3)
        {
            textures.Add(tex1);
            textures.Add(tex2);
            textures.Add(tex3);
            positions.Add(0);
            positions.Add(0);
            positions.Add(0);
            layers.Add(new Rectangle(0, 0, (int)(tex1.Width / ((double)tex1.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
            layers.Add(new Rectangle(0, 0, (int)(tex2.Width / ((double)tex2.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
            layers.Add(new Rectangle(0, 0, (int)(tex3.Width / ((double)tex3.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
        }

        public Backdrop(Texture2D tex1, Texture2D tex2, Texture2D tex3, Texture2D tex4)
        {
            textures.Add(tex1);
            textures.Add(tex2);
            textures.Add(tex3);
            textures.Add(tex4);
            positions.Add(0);
            positions.Add(0);
            positions.Add(0);
            positions.Add(0);
            layers.Add(new Rectangle(0, 0, (int)(tex1.Width / ((double)tex1.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
            layers.Add(new Rectangle(0, 0, (int)(tex2.Width / ((double)tex2.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
            layers.Add(new Rectangle(0, 0, (int)(tex3.Width / ((double)tex3.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
            layers.Add(new Rectangle(0, 0, (int)(tex4.Width / ((double)tex4.Height / GameConst.ScreenHeight)), GameConst.ScreenHeight));
        }

        public void Update(double veloc)
        {

        }

        public void Draw(SpriteBatch spriteBatch, Camera cam)
        {
            for (int i = 0; i < layers.Count; i++)
            {
                // For three layers the transformation argument runs 4, 3, 2 as i goes 0, 1, 2, so
                // earlier layers always get a larger value; LinearWrap is used as the sampler
                // state.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearWrap, DepthStencilState.Default, RasterizerState.CullNone, null, cam.getTransformation(layers.Count - i + 1));
                // The five copies sit side by side, starting half a screen width left of the
                // layer's position. With width 960, ScreenWidth 800 and position 0, they start at
                // x = -400, 560, 1520 and so on.
                for (int j = 0; j < 5; j++)
                {
                    spriteBatch.Draw(textures[i], new Rectangle((int)positions[i] - GameConst.ScreenWidth / 2 + (layers[i].Width * j), 0, layers[i].Width, layers[i].Height), Color.White);
                }
                spriteBatch.End();
            }
        }
    }
}
