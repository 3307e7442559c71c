using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Asterism.Tests
{
    /// <summary>
    /// One Game1 for the whole run, started as Program starts it, with SavedValues writing under a
    /// temporary HOME. The tests share it, so they run one at a time.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public readonly Game1 Game;
        public readonly string Home;

        public GameFixture()
        {
            Home = Directory.CreateTempSubdirectory("asterism-home").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            Game = new Game1();
            Game.RunOneFrame();
        }

        internal GameWorld World => Get<GameWorld>(Game, "world");
        internal Player Player => Get<Player>(World, "player");
        internal List<Object> Objects => Get<List<Object>>(World, "gameObjects");

        /// <summary>
        /// Loads a map written by the test under a real level's name, so its backdrop is found,
        /// through GameWorld.LoadLevel as a door would.
        /// </summary>
        internal void LoadMap(string name, params string[] lines)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "TestMaps");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, name + ".txt"), lines);
            ReadLevel.path = "TestMaps/";
            try
            {
                World.LoadLevel(name);
            }
            finally
            {
                ReadLevel.path = "Content/Maps/";
            }
        }

        /// <summary>
        /// A map of the 20 lines ReadLevel reads, with every object line empty except those given
        /// by their line number (4 platforms ... 18 checkpoints).
        /// </summary>
        internal static string[] Map(bool gravity, bool clone, params (int line, string text)[] given)
        {
            string[] lines = Enumerable.Repeat("x", 20).ToArray();
            lines[0] = "0";
            lines[1] = gravity ? "True" : "False";
            lines[2] = clone ? "True" : "False";
            lines[18] = "hub";
            lines[19] = "hub";
            foreach (var (line, text) in given)
            {
                lines[line - 1] = text;
            }
            return lines;
        }

        internal void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                World.Update();
            }
        }

        /// <summary>
        /// Runs a Game1 frame and reads it back. SDL's offscreen surface keeps its first size, 800
        /// by 480, so only the frame's lower left 800 by 480 pixels read back.
        /// </summary>
        internal Color[] DrawnFrame()
        {
            Game.RunOneFrame();
            var pixels = new Color[GameConst.ScreenWidth * GameConst.ScreenHeight];
            Game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }

        internal IEnumerable<T> All<T>() => Objects.OfType<T>();

        internal static T Get<T>(object owner, string field)
        {
            return (T)Field(owner.GetType(), field).GetValue(owner);
        }

        internal static void Set(object owner, string field, object value)
        {
            Field(owner.GetType(), field).SetValue(owner, value);
        }

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(name);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
