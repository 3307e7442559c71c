using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Asterism
{
    /// <summary>
    /// Starts the game at the hub and runs the world each frame. Esc pauses it: the menu is then
    /// drawn over a blurred copy of the world until it is closed.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        GameWorld world;
        Menu menu;
        GaussianBlur blur;
        RenderTarget2D sceneTarget, blurTarget1, blurTarget2;

        KeyboardState keyState;
        KeyboardState oldState;
        bool paused = false;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = GameConst.ScreenWidth;
            graphics.PreferredBackBufferHeight = GameConst.ScreenHeight;
            // No depth buffer, as in the pause render target: sprites are layered in the order
            // they are drawn, whatever their layer depth.
            graphics.PreferredDepthStencilFormat = DepthFormat.None;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            GameConst.blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            GameConst.blankTexture.SetData(new[] { Color.White });
            GameConst.menuFontLarge = Content.Load<SpriteFont>("Fonts//large");
            GameConst.menuFontSmall = Content.Load<SpriteFont>("Fonts//small");
            GameConst.upArrow = Content.Load<Texture2D>("Textures//upArrow");
            GameConst.particleTexture = Content.Load<Texture2D>("Textures//particle");

            ReadLevel.InitContent(Content);
            SoundEngine.LoadSounds(Content);

            world = new GameWorld();
            world.Initialize(Content, graphics);
            world.LoadLevel("hub");

            menu = new Menu();
            menu.Load(Content);

            // The blur runs at half the screen size, which also widens it.
            int width = GameConst.ScreenWidth / 2;
            int height = GameConst.ScreenHeight / 2;
            sceneTarget = new RenderTarget2D(GraphicsDevice, GameConst.ScreenWidth, GameConst.ScreenHeight);
            blurTarget1 = new RenderTarget2D(GraphicsDevice, width, height);
            blurTarget2 = new RenderTarget2D(GraphicsDevice, width, height);
            blur = new GaussianBlur(this);
            blur.ComputeKernel(7, 2.0f);
            blur.ComputeOffsets(width, height);

            SoundEngine.PlayMusic("theme");
        }

        protected override void Update(GameTime gameTime)
        {
            keyState = Keyboard.GetState();

            if (paused)
            {
                menu.Update(keyState, oldState, ref world);

                if (menu.exitGame)
                {
                    Exit();
                }
                // Play resumes once the keys are let go, so the press that closed the menu does
                // not reach the player.
                else if (menu.Exit && keyState.GetPressedKeys().Length == 0)
                {
                    paused = false;
                    menu.Reset();
                }
            }
            else if (keyState.IsKeyDown(Input.esc) && oldState.IsKeyUp(Input.esc))
            {
                paused = true;
            }
            else
            {
                world.Update();
                // Sound effects play only inside the visible part of the level.
                SoundEngine.Update((int)world.CamX - GameConst.ScreenWidth / 2, (int)world.CamX + GameConst.ScreenWidth / 2);
            }

            oldState = keyState;
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            if (paused)
            {
                GraphicsDevice.SetRenderTarget(sceneTarget);
                GraphicsDevice.Clear(Color.CornflowerBlue);
                world.Draw(spriteBatch, true);

                Texture2D blurred = blur.PerformGaussianBlur(sceneTarget, blurTarget1, blurTarget2, spriteBatch);

                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();
                spriteBatch.Draw(blurred, new Rectangle(0, 0, GameConst.ScreenWidth, GameConst.ScreenHeight), Color.White);
                menu.Draw(spriteBatch);
                spriteBatch.End();
            }
            else
            {
                GraphicsDevice.Clear(Color.CornflowerBlue);
                world.Draw(spriteBatch);
            }

            base.Draw(gameTime);
        }
    }
}
