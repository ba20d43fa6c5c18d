/*
 * Shows a one-time card when the player reaches the first level of an age, and records in the save
 * data that the age is unlocked. The constructor does the work. It picks the age from the level
 * number, loads that age's miniature and title, sets the matching unlock flag and saves. If the
 * age was already unlocked, it raises _ImFinished at once. Update counts elapsed milliseconds and
 * raises _ImFinished after 4.5 seconds. Draw renders only when a miniature was loaded, so a screen
 * built for an already-unlocked age draws nothing.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using LaserBreaker.Utils;

namespace LaserBreaker
{
    /// <summary>
    /// One instance covers a single level transition. Its owner reads the public _ImFinished flag
    /// to know when the card is done.
    /// </summary>
    class AgeUnlockedScreen
    {
        SpriteBatch _sbatch;
        Game _game;

        Texture2D _image;
        /// <summary>
        /// Stays empty unless this construction unlocks an age. Draw is guarded by _image, so the
        /// empty title is never drawn.
        /// </summary>
        string AgeName = "";

        /// <summary>
        /// Milliseconds accumulated across Update calls. Nothing resets it, so an instance finishes
        /// only once.
        /// </summary>
        double elapsed = 0;
        /// <summary>
        /// Set by the constructor when the age is already unlocked, or by Update once more than
        /// 4500 ms have passed.
        /// </summary>
        public bool _ImFinished = false;

        public AgeUnlockedScreen(Game game, int level)
        {
            _game = game;

            _sbatch = new SpriteBatch(game.GraphicsDevice);

            // In trial mode the switch and the save are both skipped. _image stays null, Draw
            // draws nothing, and the screen finishes only through the 4500 ms timer.
            if (!Guide.IsTrialMode)
            {
                // Ages open every five levels: 1, 6, 11 and so on up to 46. A level that matches
                // no case, such as 7, leaves _image null and _ImFinished false, so a blank screen
                // runs for the full 4.5 seconds.
                switch (level)
                {
                    case 1:
                        // On the first visit this loads the miniature, sets the title and flips
                        // the save flag. Any later construction for the same level then takes the
                        // else branch.
                        if (!GameData.saveData.zone01Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/creation001");
                            AgeName = "AGE 1: CREATION";
                            GameData.saveData.zone01Unlocked = true;
                        }
                        else
                        {
                            // The age is already unlocked, so the screen reports finished
                            // immediately and nothing waits for the timer.
                            _ImFinished = true;
                        }
                        break;
                    case 6:
                        if (!GameData.saveData.zone02Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/beginning001");
                            AgeName = "AGE 2: BEGINNING";
                            GameData.saveData.zone02Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 11:
                        if (!GameData.saveData.zone03Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/origin001");
                            AgeName = "AGE 3: ORIGIN";
                            GameData.saveData.zone03Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 16:
                        if (!GameData.saveData.zone04Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/incoming001");
                            AgeName = "AGE 4: INCOMING";
                            GameData.saveData.zone04Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 21:
                        if (!GameData.saveData.zone05Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/odissey001");
                            AgeName = "AGE 5: ODYSSEY";
                            GameData.saveData.zone05Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 26:
                        if (!GameData.saveData.zone06Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/humans001");
                            AgeName = "AGE 6: HUMANS";
                            GameData.saveData.zone06Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 31:
                        if (!GameData.saveData.zone07Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/gods001");
                            AgeName = "AGE 7: GODS";
                            GameData.saveData.zone07Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 36:
                        if (!GameData.saveData.zone08Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/demons001");
                            AgeName = "AGE 8: DEMONS";
                            GameData.saveData.zone08Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 41:
                        if (!GameData.saveData.zone09Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/virus001");
                            AgeName = "AGE 9: VIRUS";
                            GameData.saveData.zone09Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                    case 46:
                        if (!GameData.saveData.zone10Unlocked)
                        {
                            _image = GameData.GlobalContentManager.Load<Texture2D>(@"Levels/Miniatures/extintion001");
                            AgeName = "AGE 10: EXTINCTION";
                            GameData.saveData.zone10Unlocked = true;
                        }
                        else
                        {
                            _ImFinished = true;
                        }
                        break;
                }
                // Saving runs after the switch whatever case was taken, including unmatched levels
                // and already-unlocked ages. This is what persists the flag set above.
                SaveGameClass.Save();
            }
        }

        public void Update(GameTime gameTime)
        {
            elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            // The comparison is strict: at 60 updates per second, about 16.7 ms each, the flag
            // rises on the first update after the total passes 4500.
            if (elapsed > 4500)
                _ImFinished = true;
        }

        public void Draw(GameTime gameTime)
        {
            // Only a newly unlocked age loads an image, so this guard also suppresses the title
            // and the "unlocked" text.
            if (_image != null)
            {
                _sbatch.Begin();

                // The width is halved in integer arithmetic before it becomes a float; a width of
                // 1280 gives 640.
                float centerX = (_game.GraphicsDevice.Viewport.Width / 2);

                // Each element is centred by subtracting half its measured width. The title sits
                // at y 450, the miniature at 500 and the unlocked text at 630, and these positions
                // do not depend on the viewport height.
                _sbatch.DrawString(GlobalResources.Texts_15p, AgeName, new Vector2(centerX - GlobalResources.Texts_15p.MeasureString(AgeName).X / 2, 450), Color.White);
                // The image's half-width is also integer division. A 201-pixel-wide miniature is
                // offset by 100.
                _sbatch.Draw(_image, new Vector2(centerX - _image.Width / 2, 500), Color.White);
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Unlocked, new Vector2(centerX - GlobalResources.Texts_15p.MeasureString(IngameTexts.Unlocked).X / 2, 630), Color.White);
                _sbatch.End();

            }
        }
    }
}
