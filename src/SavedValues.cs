/*
 * Keeps the star totals for each world and a grid of collected-star flags as static state, and
 * persists them to a text file in an Asterism folder under the user's Personal folder. Init builds
 * the default grid. Load replaces it only when the save file exists. Save writes four integer
 * lines, then one line where each flag is written followed by a comma and each row ends with a
 * period.
 */
namespace Asterism
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    class SavedValues
    {
        // DoNotVerify: the folder is named even where it does not exist yet (on Linux it is
        // ~/Documents); Save creates it.
        static string savePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify);
        static string folderName = "Asterism";
        static string fileName = "save.aster";
        public static int w1Stars = 0;
        public static int w2Stars = 0;
        public static int w3Stars = 0;
        public static int w4Stars = 0;
        /// <summary>
        /// Indexed as stars[row][column]; Init builds 16 rows of 10 false flags.
        /// </summary>
        public static List<List<bool>> stars = new List<List<bool>>();
        /// <summary>
        /// The list is not cleared first, so a second call appends another 16 rows.
        /// </summary>
        public static void Init()
        {
            for (int i = 0; i < 16; i++)
            {
                List<bool> row = new List<bool>();
                for (int j = 0; j < 10; j++)
                {
                    row.Add(false);
                }
                stars.Add(row);
            }
        }
        public static void Save()
        {
            if (!Directory.Exists(Path.Combine(savePath, folderName)))
            {
                Directory.CreateDirectory(Path.Combine(savePath, folderName));
            }
            // Any earlier save is deleted, so the file always holds only this write.
            if (File.Exists(Path.Combine(savePath, folderName, fileName)))
                File.Delete(Path.Combine(savePath, folderName, fileName));

            StreamWriter sw = new StreamWriter(Path.Combine(savePath, folderName, fileName));
            sw.WriteLine(w1Stars);
            sw.WriteLine(w2Stars);
            sw.WriteLine(w3Stars);
            sw.WriteLine(w4Stars);
            foreach (List<bool> w in stars)
            {
                foreach (bool c in w)
                {
                    // bool formats as "True" or "False", so a row [true, false] is written as
                    // "True,False,.".
                    sw.Write(c + ",");
                }
                sw.Write(".");
            }
            sw.WriteLine();
            sw.Close();
        }

        public static void Load()
        {
            if (File.Exists(Path.Combine(savePath, folderName, fileName)))
            {
                // The grid is rebuilt entirely from the file, so its row count and row lengths
                // follow what was saved, not the 16x10 from Init.
                stars.Clear();
                StreamReader sr = new StreamReader(Path.Combine(savePath, folderName, fileName));
                // A missing or non-numeric line makes int.Parse throw.
                w1Stars = int.Parse(sr.ReadLine());
                w2Stars = int.Parse(sr.ReadLine());
                w3Stars = int.Parse(sr.ReadLine());
                w4Stars = int.Parse(sr.ReadLine());
                string s = sr.ReadLine();
                // The period after the last row leaves an empty final piece, which the check below
                // skips; the trailing comma in each row is handled the same way.
                string[] lStrings = s.Split('.');
                foreach (string row in lStrings)
                {
                    if (row != "")
                    {
                        List<bool> lRow = new List<bool>();
                        string[] rStrings = row.Split(',');
                        foreach (string star in rStrings)
                        {
                            if (star != "")
                            {
                                lRow.Add(bool.Parse(star));
                            }
                        }
                        stars.Add(lRow);
                    }
                }
                sr.Close();
            }
        }
    }
}
