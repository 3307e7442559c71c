/*
 * Holds the key bindings as mutable static fields; the pause menu rewrites all but esc when
 * bindings are applied.
 */
using Microsoft.Xna.Framework.Input;

namespace Asterism
{
    class Input
    {
        public static Keys left = Keys.Left;
        public static Keys right = Keys.Right;
        public static Keys up = Keys.Up;
        public static Keys down = Keys.Down;
        public static Keys jump = Keys.Z;
        public static Keys swap = Keys.X;

        public static Keys esc = Keys.Escape;
    }
}
