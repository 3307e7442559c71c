/*
 * Plays named sound effects and songs, and silences effects whose x position falls outside a
 * window set each frame. LoadSounds must run before any Play call. It reads "name,asset" lines
 * from sounds.txt and music.txt and keeps the names and the loaded assets in parallel lists.
 * Update stores the audible window and applies the volume settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Asterism
{
    class SoundEngine
    {
        static List<Song> songs = new List<Song>();
        static List<SoundEffect> effects = new List<SoundEffect>();

        /// <summary>
        /// Index i in sNames names effects[i], and index i in mNames names songs[i]; the lists are
        /// only appended to, in file order, which keeps them aligned.
        /// </summary>
        static List<String> sNames = new List<string>();
        static List<String> mNames = new List<string>();

        static int leftBound = 0;
        static int rightBound = 0;

        static string soundPath = "Content/Sounds/";
        static string contentPath = "Sounds/";

        public static void Update(int left, int right)
        {
            leftBound = left;
            rightBound = right;

            // Volume settings are divided by 100, so a musicVolume of 50 gives 0.5.
            MediaPlayer.Volume = (float)(GameConst.musicVolume / 100.0);
            SoundEffect.MasterVolume = (float)(GameConst.soundVolume / 100.0);
        }

        public static void LoadSounds(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            StreamReader reader = new StreamReader(TitleContainer.OpenStream(soundPath + "sounds.txt"));

            while (!reader.EndOfStream)
            {
                // A line without a comma has no second field and throws at nameAddress[1].
                String[] nameAddress = reader.ReadLine().Split(new []{ ',' });
                SoundEffect temp = Content.Load<SoundEffect>(contentPath + nameAddress[1]);
                sNames.Add(nameAddress[0]);
                effects.Add(temp);
            }
            reader.Close();

            reader = new StreamReader(TitleContainer.OpenStream(soundPath + "music.txt"));

            while (!reader.EndOfStream)
            {
                String[] nameAddress = reader.ReadLine().Split(new[] { ',' });
                Song temp = Content.Load<Song>(contentPath + nameAddress[1]);
                mNames.Add(nameAddress[0]);
                songs.Add(temp);
            }
            reader.Close();

            // Every song started by PlayMusic loops until another one is played.
            MediaPlayer.IsRepeating = true;
        }

        public static void PlaySound(String name, int xPos)
        {
            // Both bounds are exclusive. A position outside them returns before the lookup, so an
            // unknown name only throws when the sound would be audible.
            if (xPos > leftBound && xPos < rightBound)
            {
                bool found = false;

                // If a name appears twice, the first match is played.
                for (int i = 0; i < sNames.Count(); i++)
                {
                    if (sNames[i] == name)
                    {
                        effects[i].Play();
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    throw new Exception("SOUND EFFECT NOT FOUND");
                }
            }
        }

        public static void PlayMusic(String name)
        {
            bool found = false;

            // Songs have no position check; an unknown name always throws.
            for (int i = 0; i < mNames.Count(); i++)
            {
                if (mNames[i] == name)
                {
                    MediaPlayer.Play(songs[i]);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                throw new Exception("SOUND EFFECT NOT FOUND");
            }
        }
    }
}
