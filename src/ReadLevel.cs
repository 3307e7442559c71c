/*
 * Builds a level's object list from a text file under Content/Maps/ and returns level settings
 * through ref parameters. Each line of the file holds one kind of object in a fixed order.
 * InitContent must run first, because CreateLevel and GetStarsLevel both use the static
 * ContentManager and path it sets. Most lines are '.'-separated records of ','-separated fields,
 * or just "x" for none, and each record becomes one object with its own sprite sheet.
 * GetStarsLevel relies on the stars being the seventeenth line, and GetStarsWorld adds up that
 * count over four levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;

namespace Asterism
{
    class ReadLevel
    {
        public static ContentManager Content;
        public static string path;

        public static void InitContent(ContentManager c)
        {
            Content = c;
            path = "Content/Maps/";
        }

        /// <summary>
        /// Lines are read in this order: width, gravity flag, clone flag, platforms, horizontal
        /// platforms, vertical platforms, levers, walls, wall tops, Celing pieces, ladders,
        /// springs, keys, locks, spawners, razors, stars, checkpoints, then the door line or lines.
        /// checkpoints and floorPieces are appended to, not cleared. A malformed number or bool
        /// throws from Parse, and a line missing before the end comes back as null, which throws
        /// when split.
        /// </summary>
        public static List<Object> CreateLevel(string filename, ref int levelWidth, ref int numStars, ref bool flipGravity, ref bool includeClone, ref List<int> checkpoints, ref List<Floor> floorPieces)
        {
            List<Object> levelItems = new List<Object>();
            int starCount = 0;

            using StreamReader reader = new StreamReader(TitleContainer.OpenStream(path + filename + ".txt"));

            // Must parse as an integer, though levelWidth is reassigned near the end from the
            // extent of the loaded objects.
            levelWidth = Int32.Parse(reader.ReadLine());
            
            string s = reader.ReadLine();
            // Only the exact text "True" sets the flag; "true" or anything else leaves it false,
            // unlike the bool.Parse fields below, which ignore case.
            if (s == "True")
            {
                flipGravity = true;
            }
            else
            {
                flipGravity = false;
            }

            s = reader.ReadLine();
            if (s == "True")
            {
                includeClone = true;
            }
            else
            {
                includeClone = false;
            }

            // Two floors are always added, both to floorPieces and to the object list: the first
            // is built with true, the second on layer 1 with true or false following flipGravity.
            Floor floor = new Floor(Content.Load<Texture2D>("Textures//floorSpring"), true);
            floorPieces.Add(floor);
            levelItems.Add(floor);

            Floor floor2;
            if (flipGravity)
            {
                floor2 = new Floor(Content.Load<Texture2D>("Textures//floorSpring"), false);
                floor2.CurrentLayer = 1;
                floorPieces.Add(floor2);
                levelItems.Add(floor2);
            }
            else
            {
                floor2 = new Floor(Content.Load<Texture2D>("Textures//floorSpring"), true);
                floor2.CurrentLayer = 1;
                floorPieces.Add(floor2);
                levelItems.Add(floor2);
            }

            string groupstring;

            groupstring = reader.ReadLine();
            // A trailing '.' or an empty line yields an empty field that makes Int32.Parse throw;
            // each platform record needs three integers.
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Platform(Content.Load<Texture2D>("SpriteSheets//platform"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            //line 5
            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    // The seventh field is optional: a six-field record passes false, while a
                    // seven-field record parses it as a bool.
                    if (temp.Length < 7)
                    {
                        levelItems.Add(new PlatformHorizontal(Content.Load<Texture2D>("SpriteSheets//platform"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), Int32.Parse(temp[3]), Int32.Parse(temp[4]), Int32.Parse(temp[5]), false));
                    }
                    else
                    {
                        levelItems.Add(new PlatformHorizontal(Content.Load<Texture2D>("SpriteSheets//platform"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), Int32.Parse(temp[3]), Int32.Parse(temp[4]), Int32.Parse(temp[5]), bool.Parse(temp[6])));
                    }
                }
            }

            //line 6
            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    if (temp.Length < 7)
                    {
                        levelItems.Add(new PlatformVertical(Content.Load<Texture2D>("SpriteSheets//platform"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), Int32.Parse(temp[3]), Int32.Parse(temp[4]), Int32.Parse(temp[5]), false));
                    }
                    else
                    {
                        levelItems.Add(new PlatformVertical(Content.Load<Texture2D>("SpriteSheets//platform"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), Int32.Parse(temp[3]), Int32.Parse(temp[4]), Int32.Parse(temp[5]), bool.Parse(temp[6])));
                    }
                }
            }

            //line 7
            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    // Lever fields are layer, x, y and ID, in the order of the Lever constructor;
                    // the ID ties the lever to platforms with the same ID.
                    levelItems.Add(new Lever(Content.Load<Texture2D>("SpriteSheets//lever"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), Int32.Parse(temp[3])));
                }
            }

            //line 8
            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    // Wall fields are layer, x, y and a bool that becomes the wall's ignore flag.
                    levelItems.Add(new Wall(Content.Load<Texture2D>("SpriteSheets//wall"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), bool.Parse(temp[3])));
                }
            }

            //line 9
            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new WallTop(Content.Load<Texture2D>("SpriteSheets//walltop"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    // Celing pieces load the "blank" texture, not a sprite sheet.
                    levelItems.Add(new Celing(Content.Load<Texture2D>("blank"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Ladder(Content.Load<Texture2D>("SpriteSheets//ladder"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Spring(Content.Load<Texture2D>("SpriteSheets//spring"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Key(Content.Load<Texture2D>("SpriteSheets//key"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Lock(Content.Load<Texture2D>("SpriteSheets//lock"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    // Each spawner record also adds one Enemy, built from the record's first and
                    // fourth fields with 0 and ScreenHeight + 10 between them; the spawner itself
                    // needs six fields, the last a bool.
                    levelItems.Add(new Spawner(Content.Load<Texture2D>("SpriteSheets//spawner"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2]), Int32.Parse(temp[3]), Int32.Parse(temp[4]), bool.Parse(temp[5])));
                    levelItems.Add(new Enemy(Content.Load<Texture2D>("SpriteSheets//enemy"), Int32.Parse(temp[0]), 0, GameConst.ScreenHeight + 10, Int32.Parse(temp[3])));
                }
            }

            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Razor(Content.Load<Texture2D>("SpriteSheets//razor"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                }
            }

            //star line 17
            groupstring = reader.ReadLine();
            // starCount rises once per star record and is returned as numStars, so it matches the
            // Star objects added.
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    levelItems.Add(new Star(Content.Load<Texture2D>("SpriteSheets//star"), Int32.Parse(temp[0]), Int32.Parse(temp[1]), Int32.Parse(temp[2])));
                    starCount++;
                }
            }

            // Only the first field of each checkpoint is used, scaled to screen units by
            // ScreenHeight / 480.0; on a 960-pixel-high screen 300 becomes 600.
            groupstring = reader.ReadLine();
            if (groupstring != "x")
            {
                String[] groups = groupstring.Split(new[] { '.' });
                foreach (String group in groups)
                {
                    String[] temp = group.Split(new[] { ',' });
                    checkpoints.Add((int)(Int32.Parse(temp[0]) * (GameConst.ScreenHeight / 480.0)));
                }
            }

            // Finds the farthest right edge among the objects read so far, skipping floors; doors
            // are added after this point, so they never count.
            int right = 0;
            foreach (Object obj in levelItems)
            {
                if (obj.Rect.Right > right && !(obj is Floor)) {

                    right = obj.Rect.Right;
                }
            }
            
            // Converts back to file units: with ScreenHeight 960, an edge at 3001 becomes
            // (int)(3001 / 2.0) = 1500.
            right = (int)(right / (GameConst.ScreenHeight / 480.0));

            // A line containing "=hub" marks a hub level whose next line lists doors as x,y,target
            // records. Otherwise this line and the one after it are the targets of the entry door
            // and the exit door.
            s = reader.ReadLine();
            if (s.Contains("=hub"))
            {
                s = reader.ReadLine();
                String[] temp = s.Split(new[] { '.' });
                foreach(String strPart in temp) 
                {
                    String[] doors = strPart.Split(new[] { ',' });
                    Door door = new Door(Content.Load<Texture2D>("SpriteSheets//door"), 0, Int32.Parse(doors[0]), Int32.Parse(doors[1]), doors[2]);
                    levelItems.Add(door);
                }
                // Hub levels get extra width of twice the screen height, added to the file-unit
                // value.
                right += GameConst.ScreenHeight * 2;
            }
            else
            {
                // The entry door sits at file position (10, 364); the exit door is placed 200
                // units past the rightmost object.
                Door door = new Door(Content.Load<Texture2D>("SpriteSheets//door"), 0, 10, 364, s);
                levelItems.Add(door);

                s = reader.ReadLine();
                Door door2 = new Door(Content.Load<Texture2D>("SpriteSheets//door"), 0, right + 200, 364, s);
                levelItems.Add(door2);
            }

            // The width returned is the computed right edge plus any hub extra, not the first line
            // of the file.
            levelWidth = right;
            numStars = starCount;

            return levelItems;
        }

        public static int GetStarsLevel(string filename)
        {
            using StreamReader reader = new StreamReader(TitleContainer.OpenStream(path + filename + ".txt"));

            // Skips sixteen lines so that the next read is the star line; this count must change
            // if CreateLevel's line order does.
            for(int i = 0; i < 16; i++)
            {
                reader.ReadLine();
            }

            string s = reader.ReadLine();
            if (s == "x")
            {
                return 0;
            }

            // Counts records without parsing them, so "1,2,3.4,5,6" gives 2.
            return s.Split(new[] { '.' }).Count();
        }

        public static int GetStarsWorld(int world)
        {
            string w = world.ToString();
            int starCount = 0;

            // Reads the four files named w<world>l1 to w<world>l4; for world 2 that is w2l1
            // through w2l4.
            for (int l = 1; l <= 4; l++)
            {
                starCount += GetStarsLevel("w" + w + "l" + l);
            }

            return starCount;
        }
    }
}
