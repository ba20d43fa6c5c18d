/*
 * Runs the main menu: a six-entry main list, a three-entry one-player list, and the age picker it
 * hands over to for Training. Update reads the keyboard and the active player's pad and moves the
 * cursor. On an A press it either opens the next list or stores a value, which the caller reads
 * with GiveOption; -1 means nothing has been chosen yet. Draw paints whichever list is open, with
 * the same cursor, and the constructor starts the menu music when GameData asks for it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace LaserBreaker
{
    class Menu
    {
        SpriteBatch _sbatch;

        /// <summary>
        /// _YButton is only loaded in trial mode, and Draw only uses it under the same test.
        /// </summary>
        Texture2D _AButton, _BButton, _YButton;

        /// <summary>
        /// _elapsed counts milliseconds since the last cursor move and _elapsedFMA counts them
        /// since the menu was built. Input waits 1500 ms, and a held Up or Down repeats no faster
        /// than every 200 ms.
        /// </summary>
        double _elapsed;
        double _elapsedFMA;
        bool _PressButtonAllowed;
        bool _FirstMovementAllowed;

        Game _game;
        Texture2D _bpixel, _background;

        public SelectAge _selectAgeScreen;
        bool _showSelectAge;

        /// <summary>
        /// Keeping the last and the current states lets A and B act only on the frame a button goes
        /// down, not while it is held.
        /// </summary>
        GamePadState gLastState, gstate;
        KeyboardState kLastState, kstate;

        #region Options
        // primera lista: one player game, multiplayer, max scores, credits, options, exit
        string[] _options;
        string[] _captions;
        /// <summary>
        /// These values run parallel to _options. -1 marks the entry that opens the one-player list
        /// instead of choosing, and the others are handed out as they are, so Multiplayer gives 1
        /// and Exit gives 5.
        /// </summary>
        int[] _optionValues = { -1, 1, 2, 3, 4, 5 };

        // segunda lista: arcade, panic, training
        string[] _onePlayerOptions;
        string[] _onePlayerCaptions;
        int[] _onePlayerValues = { (int)GameData.GameMode.Arcade, (int)GameData.GameMode.Panic, (int)GameData.GameMode.Training };

        bool _showOnePlayerOptions;
        /// <summary>
        /// Index into whichever list is open. It is set to 0 on every switch, so it never points
        /// past the three one-player entries.
        /// </summary>
        int _selectedOption;

        // -1 = todavia no se ha elegido nada
        int _option = -1;
        #endregion

        #region Identation Variables

        /// <summary>
        /// Fade-in alpha for the text, which grows by 3 each time the delay runs out. With 16 ms
        /// frames the first 35 ms delay runs out on the third frame; after that the 5 ms delay runs
        /// out every frame, so alpha gains 3 a frame. Draw clamps it to 255.
        /// </summary>
        int mAlphaValueForBack = 1,
            mFadeIncrementForBack = 3;
        double mFadeDelayForBack = .035;

        #endregion

        SoundEffect _beepFX, _confirmFX;

        List<Texture2D> _anim = new List<Texture2D>();

        #region ConstructorLoad
        public Menu(Game game, string background, string[] options, List<Texture2D> anim)
        {
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _AButton = game.Content.Load<Texture2D>("Textures/Buttons/button_a");
            _BButton = game.Content.Load<Texture2D>("Textures/Buttons/button_b");

            if (Guide.IsTrialMode)
            {
                _YButton = game.Content.Load<Texture2D>("Textures/Buttons/button_y");
            }

            _game = game;
            _anim = anim;
            _bpixel = game.Content.Load<Texture2D>("Textures/bp");
            _background = game.Content.Load<Texture2D>(background);

            _beepFX = game.Content.Load<SoundEffect>("Sounds/FX/beep");
            _confirmFX = game.Content.Load<SoundEffect>("Sounds/FX/confirm");

            // The caller's array is filled in place and kept, so it needs at least six slots, and
            // the caller then sees the translated texts.
            options[0] = IngameTexts.OnePlayerGame;
            options[1] = IngameTexts.Multiplayer;
            options[2] = IngameTexts.MaxScores;
            options[3] = IngameTexts.Credits;
            options[4] = IngameTexts.Options;
            options[5] = IngameTexts.Exit;
            _options = options;
            _captions = new string[] { IngameTexts.OnePlayerGameCaption, IngameTexts.MultiplayerCaption, IngameTexts.MaxScoresCaption, IngameTexts.CreditsCaption, IngameTexts.OptionsCaption, "" };

            _onePlayerOptions = new string[] { IngameTexts.ArcadeMode, IngameTexts.PanicMode, IngameTexts.TrainingMode };
            _onePlayerCaptions = new string[] { IngameTexts.ArcadeModeCaption, IngameTexts.PanicModeCaption, IngameTexts.TrainingModeCaption };

            _selectAgeScreen = new SelectAge(game, (int)GameData.GameMode.Training, anim, _bpixel, background);

            //al volver de una partida vuelve la musica del menu
            if (GameData.RestarMusicInMenu)
            {
                // Runs only when GameData asks for it, and clears the flag so that a Menu built
                // later does not restart the song.
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(game.Content.Load<Song>(@"Sounds/Music/intro"));
                GameData.RestarMusicInMenu = false;
            }
        }
        #endregion

        public int GiveOption()
        {
            return _option;
        }

        void SetOption(int option)
        {
            _option = option;
            // Any choice made through here clears PlayingTraining. The Training path in Update
            // sets _option directly and leaves the flag as it was.
            GameData.PlayingTraining = false;
        }

        #region Update
        public void Update(GameTime gameTime)
        {
            // While the age picker is open it gets every frame and the menu's own input is
            // skipped. Once the picker reports an age, _option becomes Training on each frame.
            if (_showSelectAge)
            {
                _selectAgeScreen.Update(gameTime);

                if (_selectAgeScreen._IHaveSelectedAge)
                {
                    _option = (int)GameData.GameMode.Training;
                }
                return;
            }

            // The shared frame index steps once per Update and, after the last frame, goes back to
            // 80 rather than 0. With 120 frames, for example, the loop repeats frames 80 to 119.
            if (GameData.MainMenuIndexAnim < _anim.Count - 1)
            {
                GameData.MainMenuIndexAnim += 1;
            }
            else
            {
                GameData.MainMenuIndexAnim = 80;
            }

            #region Identation Update
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;

            if (mFadeDelayForBack <= 0)
            {
                mFadeDelayForBack = .005;
                mAlphaValueForBack = mAlphaValueForBack + mFadeIncrementForBack;
            }
            #endregion

            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            _elapsedFMA += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_elapsedFMA >= 1500)
            {
                _FirstMovementAllowed = true;
            }

            _PressButtonAllowed = _elapsed > 200;

            // States are read even during the 1500 ms wait. An A still held from the previous
            // screen is therefore already in the last state and does not count as a fresh press.
            kLastState = kstate;
            kstate = Keyboard.GetState();
            gLastState = gstate;
            gstate = GamePad.GetState(GameData.activePlayer);

            if (!_FirstMovementAllowed)
            {
                return;
            }

            int entries = _showOnePlayerOptions ? _onePlayerOptions.Length : _options.Length;

            // Up and Down are tested on the held state. The 200 ms gate and the reset of _elapsed
            // turn a held key into one move per 200 ms, and the bounds stop the cursor at the ends
            // of the open list.
            if ((kstate.IsKeyDown(Keys.Down) || gstate.IsButtonDown(Buttons.LeftThumbstickDown)) && _PressButtonAllowed && _selectedOption < entries - 1)
            {
                _selectedOption += 1;
                _elapsed = 0;
                _beepFX.Play();
            }

            if ((kstate.IsKeyDown(Keys.Up) || gstate.IsButtonDown(Buttons.LeftThumbstickUp)) && _PressButtonAllowed && _selectedOption > 0)
            {
                _selectedOption -= 1;
                _elapsed = 0;
                _beepFX.Play();
            }

            if ((kstate.IsKeyDown(Keys.A) && !kLastState.IsKeyDown(Keys.A)) || (gstate.IsButtonDown(Buttons.A) && !gLastState.IsButtonDown(Buttons.A)))
            {
                _confirmFX.Play();

                // The list test comes first because _selectedOption indexes _optionValues in the
                // main list but _onePlayerValues in the other list.
                if (!_showOnePlayerOptions && _optionValues[_selectedOption] == -1)
                {
                    _showOnePlayerOptions = true;
                    _selectedOption = 0;
                }
                else if (!_showOnePlayerOptions)
                {
                    SetOption(_optionValues[_selectedOption]);
                }
                else if (_onePlayerValues[_selectedOption] == (int)GameData.GameMode.Training)
                {
                    _showSelectAge = true;
                }
                else
                {
                    SetOption(_onePlayerValues[_selectedOption]);
                }
            }

            // B only works in the one-player list, and it puts the cursor back on the first entry.
            if (((kstate.IsKeyDown(Keys.B) && !kLastState.IsKeyDown(Keys.B)) || (gstate.IsButtonDown(Buttons.B) && !gLastState.IsButtonDown(Buttons.B))) && _showOnePlayerOptions)
            {
                _showOnePlayerOptions = false;
                _selectedOption = 0;
            }

            // Get Full Version IF ITS TRIAL MODE
            if (gstate.IsButtonDown(Buttons.Y) && Guide.IsTrialMode && !Guide.IsVisible)
            {
                // Y is tested while held, so the marketplace is asked for again on each frame
                // while the Guide is not visible.
                Guide.ShowMarketplace(GameData.activePlayer);
            }
        }
        #endregion

        #region Draw
        public void Draw(GameTime gameTime)
        {
            if (_showSelectAge)
            {
                _selectAgeScreen.Draw(gameTime);
                return;
            }

            _game.GraphicsDevice.Clear(Color.Black);

            _sbatch.Begin();

            _sbatch.Draw(_background, Vector2.Zero, Color.White);

            _sbatch.Draw(_anim[GameData.MainMenuIndexAnim], new Vector2(632, 76), Color.White);
            // A 30% black layer over the whole screen dims the background and the animation under
            // the text.
            _sbatch.Draw(_bpixel, new Rectangle(0, 0, GameSettings.Width, GameSettings.Height), new Color(0, 0, 0, .3f));

            Color shadow = new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
            Color white = new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
            Color grey = new Color((byte)100, (byte)100, (byte)100, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));

            #region Welcome
            string welcome = IngameTexts.Welcome + " " + GameData.gamertag;
            _sbatch.Draw(GameData.gamertagImage, new Rectangle(115, 110, 64, 64), white);
            _sbatch.DrawString(GlobalResources.Texts_30p, welcome, new Vector2(197, 127), shadow);
            _sbatch.DrawString(GlobalResources.Texts_30p, welcome, new Vector2(195, 125), white);
            #endregion

            #region Entries
            string[] entries = _showOnePlayerOptions ? _onePlayerOptions : _options;
            string[] captions = _showOnePlayerOptions ? _onePlayerCaptions : _captions;

            for (int i = 0; i < entries.Length; i++)
            {
                // Rows are 45 px apart starting from y 230, each with a grey shadow 2 px down and
                // to the right. The third row, for example, sits at y 320.
                _sbatch.DrawString(GlobalResources.Texts_30p, entries[i], new Vector2(137, 232 + (i * 45)), shadow);
                _sbatch.DrawString(GlobalResources.Texts_30p, entries[i], new Vector2(135, 230 + (i * 45)), i == _selectedOption ? white : grey);
            }
            _sbatch.Draw(_bpixel, new Rectangle(115, 240 + (_selectedOption * 45), 10, 20), white);

            // The caption comes from the open list's captions at the cursor. This stays in range
            // because the cursor resets on each switch between lists.
            _sbatch.DrawString(GlobalResources.Texts_15p, captions[_selectedOption], new Vector2(117, 532), shadow);
            _sbatch.DrawString(GlobalResources.Texts_15p, captions[_selectedOption], new Vector2(115, 530), white);
            #endregion

            _sbatch.Draw(_AButton, new Rectangle(85, 600, 45, 45), white);
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.SelectOption, new Vector2(152, 614), shadow);
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.SelectOption, new Vector2(150, 612), white);

            if (_showOnePlayerOptions)
            {
                _sbatch.Draw(_BButton, new Rectangle(350, 600, 45, 45), white);
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(417, 614), shadow);
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(415, 612), white);
            }

            if (Guide.IsTrialMode)
            {
                // Without purchase rights the Y icon is greyed and the caption switches to
                // LoginPurchase.
                bool canPurchase = GameData.CanIPurchase();
                string Caption = canPurchase ? IngameTexts.Purchase : IngameTexts.LoginPurchase;

                _sbatch.Draw(_YButton, new Rectangle(615, 600, 45, 45), canPurchase ? white : grey);
                _sbatch.DrawString(GlobalResources.Texts_15p, Caption, new Vector2(682, 614), shadow);
                _sbatch.DrawString(GlobalResources.Texts_15p, Caption, new Vector2(680, 612), white);
            }

            _sbatch.End();
        }
        #endregion
    }
}
