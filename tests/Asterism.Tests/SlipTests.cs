/*
 * Checks several game behaviours against the shared fixture's game and world: the save file round
 * trip inside the fixture's home folder, drawing the player's hat, an enemy's death burst of
 * particles, music playback, walking onto the exit door of a wide map, and checkpoints after one
 * level is loaded over another. The map tests build a level with GameFixture.Map, load it with
 * LoadMap, and then step the game with Frames before they read state back.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Asterism.Tests
{
    /// <summary>
    /// The slips mended in place: each test fails on the first commit's line.
    /// </summary>
    [Collection("Game")]
    public class SlipTests
    {
        readonly GameFixture fixture;

        public SlipTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SaveWritesInsideTheHomeFolderAndLoadReadsItBack()
        {
            SavedValues.w2Stars = 3;
            SavedValues.stars[5][2] = true;
            // The finally block zeroes the same two values and saves again, so the file on disk is
            // left without them for later tests.
            try
            {
                SavedValues.Save();
                Assert.True(File.Exists(Path.Combine(fixture.Home, "Documents", "Asterism", "save.aster")));

                // Both values are cleared before Load, so the asserts that follow can only pass if
                // Load reads them back from the file that Save wrote.
                SavedValues.w2Stars = 0;
                SavedValues.stars[5][2] = false;
                SavedValues.Load();
                Assert.Equal(3, SavedValues.w2Stars);
                Assert.True(SavedValues.stars[5][2]);
            }
            finally
            {
                SavedValues.w2Stars = 0;
                SavedValues.stars[5][2] = false;
                SavedValues.Save();
            }
        }

        [Fact]
        public void HatIsDrawnWithItsOwnTexture()
        {
            GraphicsDevice device = fixture.Game.GraphicsDevice;
            // Only the hat texture is red. A red pixel at the sampled spot must therefore come
            // from the hat texture, and drawing the body texture there would give white.
            Texture2D body = Solid(device, 7, 5, Color.White);
            Texture2D hat = Solid(device, 3, 3, Color.Red);
            Player player = new Player(body, hat);
            var target = new RenderTarget2D(device, GameConst.ScreenWidth, GameConst.ScreenHeight);
            var spriteBatch = new SpriteBatch(device);

            // Drawing goes into an offscreen target so that GetData can read a pixel back. Setting
            // the target to null afterwards restores the back buffer.
            device.SetRenderTarget(target);
            device.Clear(Color.Black);
            spriteBatch.Begin();
            player.DrawHat(spriteBatch);
            spriteBatch.End();
            device.SetRenderTarget(null);

            var pixel = new Color[1];
            target.GetData(0, new Rectangle(player.Rect.X + 20, player.Rect.Y + 30, 1, 1), pixel, 0, 1);
            Assert.Equal(Color.Red, pixel[0]);
        }

        [Fact]
        public void KilledEnemyBurstsIntoParticlesOnceADeath()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (15, "0,450,150,1,5,True"), (16, "0,540,392")));
            Enemy enemy = fixture.All<Enemy>().Single();
            var particles = GameFixture.Get<System.Collections.IList>(enemy, "particles");

            // The test keeps the peak count over 40 frames, so the burst is caught on whichever
            // frame the enemy dies. That peak must be exactly 50.
            int most = 0;
            for (int i = 0; i < 40; i++)
            {
                fixture.Frames(1);
                most = System.Math.Max(most, particles.Count);
            }

            Assert.Equal(50, most);

            // The burst is drawn too, over the backdrop: green shows in the frame.
            GameFixture.Set(fixture.Game, "paused", false);
            Assert.Contains(fixture.DrawnFrame(), c => c.G > c.R + 30 && c.G > c.B + 30);
        }

        [Fact]
        public void PlayMusicPlaysTheSong()
        {
            // Stopping first means a Playing state can only come from PlayMusic.
            MediaPlayer.Stop();
            SoundEngine.PlayMusic("theme");
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void PlayerCanWalkOntoTheExitDoorOfAWideLevel()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (8, "0,1500,392,False")));
            // The exit is taken to be the rightmost door.
            Door exit = fixture.All<Door>().OrderBy(d => d.Rect.X).Last();
            fixture.Player.SetPos(exit.Rect.X, 582);

            // After two frames the player must still be at the door's X, so nothing has moved them
            // off it.
            fixture.Frames(2);

            Assert.Equal(exit.Rect.X, fixture.Player.Rect.X);
        }

        [Fact]
        public void CheckpointsOfTheLevelBeforeAreGone()
        {
            // Loading w1l2 right after a w1l1 that has an extra entry checks that nothing from the
            // first map carries over. After one frame at x 600, the player's CurrentCheckpoint
            // must be 75.
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (18, "300")));
            fixture.LoadMap("w1l2", GameFixture.Map(false, false));
            fixture.Player.SetPos(600, 582);

            fixture.Frames(1);

            Assert.Equal(75, fixture.Player.CurrentCheckpoint);
        }

        /// <summary>
        /// Builds a texture of one colour by filling all width*height pixels.
        /// </summary>
        static Texture2D Solid(GraphicsDevice device, int width, int height, Color color)
        {
            var texture = new Texture2D(device, width, height);
            texture.SetData(Enumerable.Repeat(color, width * height).ToArray());
            return texture;
        }
    }
}
