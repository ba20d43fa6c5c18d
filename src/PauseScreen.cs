/*
 * Draws the pause panel with Resume and Exit options and handles its input. Update moves the
 * selection and applies the choice through shared GameData flags. Input comes from the keyboard
 * with no delay, or from the gamepad of GameData.playerWhoRulesInPause with 300 ms between
 * actions. Resuming clears GameData.isPausePlayer; exiting clears the playing flags, asks for a
 * new main menu with its music and stops the current song. Draw shows the panel only while
 * GameData.isPause is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker
{
    class PauseScreen
    {
        int SelectedOption = 0; //0=resume -- 1=exit

        SpriteBatch _sbatch;

        Game _game;

        Texture2D _bpixel, _BackButton;

        /// <summary>
        /// Milliseconds since the last accepted gamepad action. It starts at 0, so the pad is
        /// ignored for the first 300 ms after the screen is created.
        /// </summary>
        double _elapsed;
        bool _ActionAllowed;

        public bool _ImFinished;

        public PauseScreen(Game game, string asset)
        {
            _game = game;
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _bpixel = GameData.GlobalContentManager.Load<Texture2D>("Textures/bp");
            _BackButton = GameData.GlobalContentManager.Load<Texture2D>("Textures/Buttons/button_back");
        }

        public void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            // _ActionAllowed is recomputed on every call, so the gamepad checks below see it true
            // only once 300 ms have passed since the last reset.
            if (_elapsed >= 300)
                _ActionAllowed = true;
            else
                _ActionAllowed = false;

            KeyboardState keyboard = Keyboard.GetState();
            // Keyboard movement has no delay: holding a key moves the selection every frame, which
            // stays harmless because the selection is held between 0 and 1.
            if (keyboard.IsKeyDown(Keys.Down))
                if (SelectedOption < 1)
                    SelectedOption++;

            if (keyboard.IsKeyDown(Keys.Up))
                if (SelectedOption > 0)
                    SelectedOption--;

            // Keyboard A confirms the selected option. Unlike the gamepad path, it leaves
            // playerWhoRulesInPause unchanged.
            if (keyboard.IsKeyDown(Keys.A))
            {
                if (SelectedOption == 0)
                    GameData.isPausePlayer = false;
                else if (SelectedOption == 1)
                {
                    GameData.AmIPlayingSingle = false;
                    GameData.AmIPlayingMulti = false;
                    GameData.AmIPlaying = false;
                    GameData.BuildNewMainMenu = true;
                    GameData.RestarMusicInMenu = true;
                    MediaPlayer.Stop();
                }
            }

            GamePadState gamePadState = GamePad.GetState(GameData.playerWhoRulesInPause);

            // Each accepted gamepad action resets the timer, so the next one waits another 300 ms.
            if (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && _ActionAllowed)
            {
                _elapsed = 0;
                _ActionAllowed = false;
                if (SelectedOption < 1)
                    SelectedOption++;
            }

            if (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && _ActionAllowed)
            {
                _elapsed = 0;
                _ActionAllowed = false;
                if (SelectedOption > 0)
                    SelectedOption--;
            }

            // On the gamepad, Back confirms the selection, and both choices reset
            // playerWhoRulesInPause to PlayerIndex.Four.
            if (gamePadState.IsButtonDown(Buttons.Back) && _ActionAllowed)
            {
                _elapsed = 0;
                _ActionAllowed = false;
                if (SelectedOption == 0)
                {
                    GameData.isPausePlayer = false;
                    GameData.playerWhoRulesInPause = PlayerIndex.Four;
                }
                else if (SelectedOption == 1)
                {
                    GameData.AmIPlayingSingle = false;
                    GameData.AmIPlayingMulti = false;
                    GameData.AmIPlaying = false;
                    GameData.BuildNewMainMenu = true;
                    GameData.playerWhoRulesInPause = PlayerIndex.Four;
                    GameData.RestarMusicInMenu = true;
                    MediaPlayer.Stop();
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (GameData.isPause)
            {
                _sbatch.Begin();
                // A 400 by 200 panel in 80% black, centred on (640, 360); the title is centred on
                // x = 640.
                _sbatch.Draw(_bpixel, new Rectangle(440, 260, 400, 200), new Color(0f, 0f, 0f, 0.8f));
                float text_x = 640 - GlobalResources.Texts_15p.MeasureString(IngameTexts.Pause).X / 2;
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Pause, new Vector2(text_x + 2, 282), new Color(70,70,70, 255));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.ResumeGame, new Vector2(582, 352), new Color(70, 70, 70, 255));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.ExitGame, new Vector2(582, 392), new Color(70, 70, 70, 255));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Pause, new Vector2(text_x,280), Color.White);
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.ResumeGame, new Vector2(580, 350), Color.White);
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.ExitGame, new Vector2(580, 390), Color.White);
                // The cursor icon sits at y 342 for Resume and 382 for Exit, 8 pixels above each
                // option's text.
                _sbatch.Draw(_BackButton, new Rectangle(520, 342 + (SelectedOption * 40), 40, 40), Color.White);
                _sbatch.End();
            }
        }

    }
}
