/*
 * Each test writes a map with GameFixture.Map, whose line numbers pick the object kinds and where
 * '.' separates several objects on one line. It loads the map under a real level name, runs whole
 * world updates and checks rectangles, flags and saved counts. Each test loads its own map first,
 * since the one Game1 is shared.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Asterism.Tests
{
    /// <summary>
    /// Each job of the level objects on a small map loaded with GameWorld.LoadLevel and run with
    /// GameWorld.Update. No key is down in these runs, so the player is placed and pushed by hand.
    /// At 720 pixels high every map value is multiplied by 1.5 and the floor's top is at 648.
    /// </summary>
    [Collection("Game")]
    public class LevelObjectTests
    {
        readonly GameFixture fixture;

        public LevelObjectTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void PlayerLandsOnPlatformsWallsAndFloorWalksAndIsStoppedByWalls()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (4, "0,400,300"), (8, "0,700,392,False")));
            Platform platform = fixture.All<Platform>().Single();
            Wall wall = fixture.All<Wall>().Single();
            Player player = fixture.Player;

            player.SetPos(620, 300);
            fixture.Frames(60);
            // Landing leaves the bottom one pixel into the surface, as 649 does on the floor.
            Assert.Equal(platform.Rect.Top + 1, player.Rect.Bottom);

            player.SetPos(1060, 450);
            fixture.Frames(60);
            Assert.Equal(wall.Rect.Top + 1, player.Rect.Bottom);

            player.SetPos(300, 582);
            player.XVeloc = 10;
            fixture.Frames(10);
            Assert.True(player.Rect.X > 330);
            Assert.Equal(649, player.Rect.Bottom);

            player.SetPos(1000, 582);
            player.XVeloc = 10;
            fixture.Frames(10);
            // The wall's left edge is 1050; the player may stop at most one pixel inside it.
            Assert.True(player.Rect.Right <= wall.Rect.Left + 1);

            // A long fall stops speeding up at the top speed, 23 scaled to 34
            player.SetPos(300, -3000);
            // Left at 10 by the push above; cleared so the fall stays at x 300 over open floor.
            player.XVeloc = 0;
            float fastest = 0;
            for (int i = 0; i < 150; i++)
            {
                fixture.Frames(1);
                fastest = System.Math.Max(fastest, player.YVeloc);
            }
            Assert.Equal(34, fastest);
            Assert.Equal(649, player.Rect.Bottom);
        }

        [Fact]
        public void SpringBouncesThePlayer()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (12, "0,400,412")));
            Player player = fixture.Player;
            player.SetPos(610, 400);

            // Up is negative here, so the lowest velocity over 40 frames measures the bounce.
            float lowest = 0;
            for (int i = 0; i < 40; i++)
            {
                fixture.Frames(1);
                lowest = System.Math.Min(lowest, player.YVeloc);
            }

            Assert.True(lowest < -3);
        }

        [Fact]
        public void RazorKillsThePlayerWhoRespawnsAtTheLastCheckpoint()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (16, "0,500,392"), (18, "300")));
            Player player = fixture.Player;
            player.SetPos(760, 582);

            fixture.Frames(1);
            Assert.True(player.IsDead());

            fixture.Frames(player.RespawnTime + 1);
            Assert.False(player.IsDead());
            Assert.Equal(450, player.Rect.X);
        }

        [Fact]
        public void CollectedStarIsCountedSavedOnLeavingAndCollectedOnReturn()
        {
            string[] map = GameFixture.Map(false, false, (17, "0,300,380.0,600,200"));
            // The w3 name sends the count to world 3's saved total.
            fixture.LoadMap("w3l4", map);
            fixture.Player.SetPos(450, 582);
            fixture.Frames(2);
            Assert.Equal(1, fixture.Player.CollectedStars);

            // Leaving for the hub is what writes the count, under the fixture's temporary HOME.
            fixture.World.LoadLevel("hub");
            SavedValues.Load();
            Assert.Equal(1, SavedValues.w3Stars);

            fixture.LoadMap("w3l4", map);
            // Stars are listed in map order; only the one taken before is marked.
            Assert.Equal(new[] { true, false }, fixture.All<Star>().Select(s => s.Collected));
            Assert.Equal(1, fixture.Player.CollectedStars);
        }

        [Fact]
        public void KeyIsPickedUpCarriedAndOpensALockThatThenLeaves()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (13, "0,300,380"), (14, "0,500,272")));
            Key key = fixture.All<Key>().Single();
            Player player = fixture.Player;
            fixture.Frames(30);
            Assert.Equal(649, key.Rect.Bottom);

            player.SetPos(440, 582);
            fixture.Frames(2);
            Assert.True(key.IsGrabbed());
            player.SetPos(600, 582);
            fixture.Frames(1);
            Assert.Equal(player.Rect.Top, key.Rect.Bottom);

            // Near enough the lock at x 750 for the carried key to be used up.
            player.SetPos(706, 582);
            fixture.Frames(1);
            Assert.True(key.Broken);
            fixture.Frames(100);
            Assert.Empty(fixture.All<Lock>());
        }

        [Fact]
        public void LeverMovesItsPlatformsWithinTheirBoundsCarryingAKey()
        {
            // Both platforms and the lever share ID 1; scaled, the sliding platform starts at x
            // 600 within 600 to 750, the rising one at y 375 within 225 to 450, and the key drops
            // from 1080,300 onto it.
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (5, "0,400,300,1,400,500"), (6, "0,700,250,1,150,300"),
                (7, "0,200,362,1"), (13, "0,720,200")));
            Lever lever = fixture.All<Lever>().Single();
            PlatformHorizontal across = fixture.All<PlatformHorizontal>().Single();
            PlatformVertical upDown = fixture.All<PlatformVertical>().Single();
            Key key = fixture.All<Key>().Single();
            fixture.Frames(30);
            Assert.Equal(upDown.Rect.Top + 1, key.Rect.Bottom);

            for (int i = 0; i < 60; i++)
            {
                lever.UpHeld = true;
                fixture.Frames(1);
            }
            // Steps are 6 pixels, so 600 climbs to 750 and 375 drops to 225; each range allows one
            // step short.
            Assert.InRange(across.Rect.X, 744, 750);
            Assert.InRange(upDown.Rect.Y, 225, 231);
            Assert.Equal(upDown.Rect.Top + 1, key.Rect.Bottom);

            for (int i = 0; i < 60; i++)
            {
                lever.DownHeld = true;
                fixture.Frames(1);
            }
            // 750 returns to 600 in exactly 25 steps, while 225 growing by 6 stops at 447 because
            // a further step would pass 450.
            Assert.Equal(600, across.Rect.X);
            Assert.InRange(upDown.Rect.Y, 444, 450);
            Assert.Equal(upDown.Rect.Top + 1, key.Rect.Bottom);
        }

        [Fact]
        public void LeverCarriesAnEnemySidewaysAndAKeyHangingUnderItsPlatformWhereGravityIsUp()
        {
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (5, "0,400,300,1,300,500"), (7, "0,200,362,1"),
                (15, "0,420,200,1,10,False")));
            Lever lever = fixture.All<Lever>().Single();
            PlatformHorizontal across = fixture.All<PlatformHorizontal>().Single();
            Enemy enemy = fixture.All<Enemy>().Single();
            // Waits up to 60 frames for the enemy at 630,300 to land one pixel into the platform.
            for (int i = 0; i < 60 && enemy.Rect.Bottom != across.Rect.Top + 1; i++)
            {
                fixture.Frames(1);
            }
            Assert.False(enemy.IsDead());

            // Riding, the enemy keeps its place on the platform but for its own 3-pixel walk left.
            int onPlatform = enemy.Rect.X - across.Rect.X;
            // One frame moves the platform 6 pixels right and the next 6 left; either way the
            // offset shrinks only by the walk.
            lever.UpHeld = true;
            fixture.Frames(1);
            Assert.Equal(onPlatform - 3, enemy.Rect.X - across.Rect.X);
            lever.DownHeld = true;
            fixture.Frames(1);
            Assert.Equal(onPlatform - 6, enemy.Rect.X - across.Rect.X);

            // In this gravity level the key falls up from 645,450 to hang one pixel into the
            // underside of the platform at y 300.
            fixture.LoadMap("w4l1", GameFixture.Map(true, false, (6, "1,400,200,1,100,300"), (7, "0,200,362,1"), (13, "1,430,300")));
            lever = fixture.All<Lever>().Single();
            PlatformVertical upDown = fixture.All<PlatformVertical>().Single();
            Key key = fixture.All<Key>().Single();
            fixture.Frames(30);
            Assert.Equal(upDown.Rect.Bottom - 1, key.Rect.Top);

            // Ten steps of 6 lower the platform to y 360, and the hanging key goes with it.
            for (int i = 0; i < 10; i++)
            {
                lever.DownHeld = true;
                fixture.Frames(1);
            }
            Assert.Equal(upDown.Rect.Bottom - 1, key.Rect.Top);
        }

        [Fact]
        public void EnemyComesOutOfItsSpawnerWalksTurnsAtAWallAndDiesWhenStomped()
        {
            // Walls at x 450 and 1050 pen the enemy, which starts at 675,225.
            fixture.LoadMap("w1l1", GameFixture.Map(false, false, (8, "0,300,392,False.0,700,392,False"), (15, "0,450,150,1,10,True")));
            Enemy enemy = fixture.All<Enemy>().Single();
            Wall right = fixture.All<Wall>().OrderBy(w => w.Rect.X).Last();

            fixture.Frames(40);
            Assert.False(enemy.IsDead());
            Assert.Equal(649, enemy.Rect.Bottom);

            int furthest = 0;
            for (int i = 0; i < 150; i++)
            {
                fixture.Frames(1);
                furthest = System.Math.Max(furthest, enemy.Rect.Right);
            }
            Assert.InRange(furthest, right.Rect.Left, right.Rect.Left + 6);
            // Over 100 pixels short of its furthest point, so it walked back.
            Assert.True(enemy.Rect.Right < furthest - 100);

            // Dropped from 80 pixels above and 10 to the left, the player comes down on the
            // enemy's top.
            fixture.Player.SetPos(enemy.Rect.X - 10, enemy.Rect.Y - 80);
            fixture.Frames(10);
            Assert.True(enemy.IsDead());
            Assert.False(fixture.Player.IsDead());
        }

        [Fact]
        public void SwappingWorldsFlipsLayersAndInAGravityLevelGravity()
        {
            fixture.LoadMap("w4l1", GameFixture.Map(true, false, (8, "0,400,392,False")));
            Wall wall = fixture.All<Wall>().Single();
            // The gravity level's strip along the top has its top at 0 and its bottom at 72, a
            // tenth of 720.
            Floor top = fixture.All<Floor>().Single(f => f.Rect.Top == 0);

            // Swap down now and up before counts as a fresh press.
            GameFixture.Set(fixture.World, "keyState", new KeyboardState(Input.swap));
            GameFixture.Set(fixture.World, "oldState", new KeyboardState());
            fixture.World.CheckInput();

            // Both began on layer 0; the wall swaps to 1 while the top floor stays.
            Assert.Equal(1, wall.CurrentLayer);
            Assert.Equal(0, top.CurrentLayer);
            fixture.Frames(60);
            // Gravity now pulls up, so the player rests one pixel into the top floor's underside
            // at 72.
            Assert.Equal(top.Rect.Bottom - 1, fixture.Player.Rect.Top);
        }
    }
}
