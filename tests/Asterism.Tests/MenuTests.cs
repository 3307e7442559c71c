using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Asterism.Tests
{
    /// <summary>
    /// The pause menu as Game1 runs it: each test pauses the game with a fresh Menu, drives the
    /// menu with pairs of keyboard states and lets Game1 run a frame to act on it.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture fixture;
        readonly Menu menu;
        GameWorld world;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.World.LoadLevel("hub");
            world = fixture.World;
            menu = new Menu();
            menu.Load(fixture.Game.Content);
            GameFixture.Set(fixture.Game, "menu", menu);
        }

        bool Paused
        {
            get { return GameFixture.Get<bool>(fixture.Game, "paused"); }
            set { GameFixture.Set(fixture.Game, "paused", value); }
        }

        void Press(Keys key)
        {
            menu.Update(new KeyboardState(key), new KeyboardState(), ref world);
            menu.Update(new KeyboardState(), new KeyboardState(key), ref world);
        }

        void Wait(int updates)
        {
            for (int i = 0; i < updates; i++)
            {
                menu.Update(new KeyboardState(), new KeyboardState(), ref world);
            }
        }

        /// <summary>
        /// Options, Gameplay, then confirm on the first row (Left), each once its timer allows:
        /// the menu now waits for the new key.
        /// </summary>
        void CaptureKeyForLeft()
        {
            Press(Input.down);
            Press(Input.jump);
            Press(Input.jump);
            Wait(20);
            Press(Input.jump);
            Wait(20);
        }

        [Fact]
        public void PausingDrawsTheMenuOverABlurredFrame()
        {
            Paused = false;
            // Past the fade-in of the freshly loaded hub
            fixture.Frames(90);
            Color[] sharp = fixture.DrawnFrame();
            Paused = true;
            Color[] blurred = fixture.DrawnFrame();

            // Down the left edge, below the menu panel, the floor's top edge goes from the clear
            // colour to white in one row when sharp, over several rows when blurred.
            Func<Color[], int> steps = pixels => Enumerable.Range(630, 36)
                .Count(y => pixels[y * GameConst.ScreenWidth + 40].R > 110 && pixels[y * GameConst.ScreenWidth + 40].R < 245);
            Assert.Equal(0, steps(sharp));
            Assert.True(steps(blurred) >= 3);

            Color panel = blurred[400 * GameConst.ScreenWidth + 640];
            Assert.True(panel.B > panel.R + 20 && panel.R < 40);
        }

        [Theory]
        [InlineData(Keys.Z)]
        [InlineData(Keys.X)]
        [InlineData(Keys.Escape)]
        public void ResumeBackAndEscReturnToTheGame(Keys key)
        {
            Paused = true;
            Press(key);
            fixture.Game.RunOneFrame();

            Assert.False(Paused);
            Assert.False(menu.Exit);
        }

        [Fact]
        public void ReturnToHubLoadsTheHubAndResumes()
        {
            fixture.World.LoadLevel("w1l1");
            Paused = true;
            Press(Input.down);
            Press(Input.down);
            Press(Input.jump);
            fixture.Game.RunOneFrame();

            Assert.Equal("hub", GameFixture.Get<string>(fixture.World, "currLevel"));
            Assert.False(Paused);
        }

        [Fact]
        public void ExitGameEndsTheGameLoop()
        {
            Paused = true;
            for (int i = 0; i < 4; i++)
            {
                Press(Input.down);
            }
            Press(Input.jump);
            fixture.Game.RunOneFrame();

            // Game.Exit hands over to the platform, which ends its run loop on its next pass.
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fixture.Game);
            Assert.True(GameFixture.Get<int>(platform, "_isExiting") > 0);
        }

        [Fact]
        public void RebindRefusesAKeyInUseAndAppliesAFreeOneToTheMenuToo()
        {
            Paused = true;
            try
            {
                CaptureKeyForLeft();

                Press(Keys.Z);
                Assert.Equal(255, GameFixture.Get<int>(menu, "whoopsTimer"));
                Press(Keys.A);
                // A is now Left's, though not yet applied, so Right cannot take it too.
                Press(Input.down);
                Press(Input.jump);
                Wait(20);
                GameFixture.Set(menu, "whoopsTimer", 0);
                Press(Keys.A);
                Assert.Equal(255, GameFixture.Get<int>(menu, "whoopsTimer"));
                Press(Keys.D);
                for (int i = 0; i < 6; i++)
                {
                    Press(Input.down);
                }
                Press(Input.jump);

                Assert.Equal(Keys.A, Input.left);
                Assert.Equal(Keys.D, Input.right);
                // Back on the options page, the new left key moves from Audio to Gameplay.
                Press(Input.right);
                Press(Keys.A);
                Press(Input.jump);
                Assert.Equal("gameplay", GameFixture.Get<string>(menu, "currMenu"));
            }
            finally
            {
                Input.left = Keys.Left;
                Input.right = Keys.Right;
            }
        }

        [Fact]
        public void BackLeavesARebindUnapplied()
        {
            Paused = true;
            CaptureKeyForLeft();
            Press(Keys.A);
            Press(Input.swap);

            Assert.Equal(Keys.Left, Input.left);
            Assert.Equal("options", GameFixture.Get<string>(menu, "currMenu"));
        }

        [Fact]
        public void AudioSlidersSetTheVolumesThatTheGameThenPlaysAt()
        {
            Paused = true;
            Press(Input.down);
            Press(Input.jump);
            Press(Input.right);
            Press(Input.jump);
            Wait(20);

            menu.Update(new KeyboardState(Input.left), new KeyboardState(), ref world);
            Assert.Equal(94, GameConst.musicVolume);
            Press(Input.down);
            Wait(4);
            menu.Update(new KeyboardState(Input.left), new KeyboardState(), ref world);
            Wait(4);
            menu.Update(new KeyboardState(Input.left), new KeyboardState(), ref world);
            Assert.Equal(92, GameConst.soundVolume);

            Press(Keys.Escape);
            fixture.Game.RunOneFrame();
            fixture.Game.RunOneFrame();
            Assert.Equal(0.94f, MediaPlayer.Volume, 3);
            Assert.Equal(0.92f, SoundEffect.MasterVolume, 3);
        }
    }
}
