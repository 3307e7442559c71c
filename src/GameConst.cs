/*
 * Holds the window size that every object scales from, and the shared textures, fonts and volumes.
 * Game1 fills the textures and fonts in LoadContent; the pause menu writes the volumes.
 */
namespace Asterism
{
    using Microsoft.Xna.Framework.Graphics;
    static class GameConst
    {
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        /// <summary>
        /// A 1x1 opaque white texture, tinted by its callers for the fade and the menu panel.
        /// </summary>
        public static Texture2D blankTexture;
        public static SpriteFont menuFontLarge;
        public static SpriteFont menuFontSmall;
        public static Texture2D upArrow;
        public static Texture2D particleTexture;

        // 0 to 100; SoundEngine divides by 100.
        public static int musicVolume = 100;
        public static int soundVolume = 100;
    }
}
