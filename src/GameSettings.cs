/*
 * Fixed screen size in pixels, used for full-screen drawing.
 */
using Microsoft.Xna.Framework;

namespace LaserBreaker
{
    public static class GameSettings
    {
        public const int Width = 1280;
        public const int Height = 720;
    }
}
