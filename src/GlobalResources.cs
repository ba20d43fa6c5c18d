/*
 * Keeps the game's shared SpriteFonts in static fields that LoadResources fills from the game's
 * content manager. The fields stay null until that call, so it must run before any screen reads
 * them. For example, GameOver measures LevelName in its constructor.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace LaserBreaker
{
    public static class GlobalResources
    {

        public static SpriteFont debug;
        public static SpriteFont LevelName;
        public static SpriteFont Texts;
        public static SpriteFont Texts_15p;
        public static SpriteFont Texts_17p;
        public static SpriteFont Texts_30p;
        public static SpriteFont Texts_30Rp;
        public static SpriteFont Texts_40p;
        /// <summary>
        /// Each font is loaded from the "Fonts/" folder, under an asset name that matches its
        /// field.
        /// </summary>
        public static void LoadResources(Game game)
        {
            debug = game.Content.Load<SpriteFont>("Fonts/debug");
            LevelName = game.Content.Load<SpriteFont>("Fonts/LevelName");
            Texts = game.Content.Load<SpriteFont>("Fonts/Texts");
            Texts_15p = game.Content.Load<SpriteFont>("Fonts/Texts_15p");
            Texts_17p = game.Content.Load<SpriteFont>("Fonts/Texts_17p");
            Texts_30p = game.Content.Load<SpriteFont>("Fonts/Texts_30p");
            Texts_30Rp = game.Content.Load<SpriteFont>("Fonts/Texts_30Rp");
            Texts_40p = game.Content.Load<SpriteFont>("Fonts/Texts_40p");
        }
    }
}
