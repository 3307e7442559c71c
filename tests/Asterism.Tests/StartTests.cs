/*
 * Checks the game's starting state and its map data. One test covers the hub's four doors and
 * where the player stands. Another covers the header stars shown at the hub's world 4 door. A
 * third parses every map in the content folder, checks each level's star count, and checks that
 * the maps together hold every kind of object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Asterism.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GameStartsOnTheHubWithItsDoorsAndThePlayerStandsOnTheFloor()
        {
            // Ten frames give the player time to settle. The player's bottom edge must then sit
            // one pixel below the floor's top edge.
            fixture.World.LoadLevel("hub");
            for (int i = 0; i < 10; i++)
            {
                fixture.Game.RunOneFrame();
            }

            // The links are sorted, so the order in which the doors were placed doesn't matter.
            var links = fixture.All<Door>().Select(d => d.LinkedLevel).OrderBy(l => l);
            Assert.Equal(new[] { "w1l1", "w2l1", "w3l1", "w4l1" }, links);
            Assert.Equal("hub", GameFixture.Get<string>(fixture.World, "currLevel"));
            Floor floor = fixture.All<Floor>().First();
            Assert.Equal(floor.Rect.Top + 1, fixture.Player.Rect.Bottom);
        }

        [Fact]
        public void HubHeaderAtTheWorld4DoorShowsWorld4sStarsNotWorld3s()
        {
            fixture.World.LoadLevel("hub");
            // World 4's saved stars are set to 2, while world 3's are not, so the collected count
            // shows which world's value was read. The finally block resets it.
            SavedValues.w4Stars = 2;
            try
            {
                // The world 3 door is visited first, so a header left over from world 3 would
                // still be showing if stepping to the world 4 door didn't replace it.
                foreach (string link in new[] { "w3l1", "w4l1" })
                {
                    Door door = fixture.All<Door>().Single(d => d.LinkedLevel == link);
                    fixture.Player.SetPos(door.Rect.X, fixture.Player.Rect.Y);
                    fixture.Game.RunOneFrame();
                }

                Assert.Equal(ReadLevel.GetStarsWorld(4), GameFixture.Get<int>(fixture.World, "worldStars"));
                // This assert makes sure the two worlds' totals differ, so the first assert can
                // tell them apart.
                Assert.NotEqual(ReadLevel.GetStarsWorld(3), ReadLevel.GetStarsWorld(4));
                Assert.Equal(2, GameFixture.Get<int>(fixture.World, "collectedWorldStars"));
                Assert.Same(GameFixture.Get<object>(fixture.World, "winterHeader"), GameFixture.Get<object>(fixture.World, "headerTexture"));
            }
            finally
            {
                SavedValues.w4Stars = 0;
            }
        }

        [Fact]
        public void EveryMapParsesAndCountsItsStarsAndTogetherTheyHoldEveryKindOfObject()
        {
            var kinds = new HashSet<Type>();
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Content", "Maps"), "*.txt"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                // CreateLevel fills these ref arguments for each map.
                int width = 0, stars = 0;
                bool gravity = false, clone = false;
                var checkpoints = new List<int>();
                var floors = new List<Floor>();

                List<Object> level = ReadLevel.CreateLevel(name, ref width, ref stars, ref gravity, ref clone, ref checkpoints, ref floors);

                kinds.UnionWith(level.Select(o => o.GetType()));
                // The hub is exempt from the star checks. Each other map must hold 1 to 10 stars,
                // and that count must agree with GetStarsLevel and with the number of Star
                // objects.
                if (name != "hub")
                {
                    Assert.InRange(stars, 1, 10);
                    Assert.Equal(stars, ReadLevel.GetStarsLevel(name));
                    Assert.Equal(stars, level.OfType<Star>().Count());
                }
            }

            var expected = new[] { typeof(Floor), typeof(Platform), typeof(PlatformHorizontal), typeof(PlatformVertical), typeof(Lever),
                typeof(Wall), typeof(WallTop), typeof(Celing), typeof(Ladder), typeof(Spring), typeof(Key), typeof(Lock),
                typeof(Spawner), typeof(Enemy), typeof(Razor), typeof(Star), typeof(Door) };
            // Except leaves any expected type that no map used. Kinds beyond this list are
            // allowed.
            Assert.Empty(expected.Except(kinds));
        }
    }
}
