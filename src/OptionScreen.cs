/*
 * Runs the options menu, where the player picks a language and a difficulty with the left
 * thumbstick, then leaves with A to apply and save or with B to discard the choices. Update must
 * run once per frame before Draw. It advances the shared menu animation index in GameData, the
 * fade-in alpha and two timers, then compares this frame's gamepad state with the last one. Draw
 * reads the same fields to render the fading labels, the current choices and the selection arrows.
 * Leaving the screen is signalled only by setting GameData flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using LaserBreaker.Utils;

namespace LaserBreaker
{
    /// <summary>
    /// Holds its own selection copies, so GameData changes only when A is pressed.
    /// </summary>
    class OptionScreen
    {
        SpriteBatch _sbatch;
        


        #region Fields

        public bool _ImFinished = false;

        // Control button
        private Texture2D _AButton;
        private Texture2D _BButton;
        private Texture2D _YButton;

        /// <summary>
        /// Milliseconds since the last accepted thumbstick move; Update resets it to 0 on each
        /// move.
        /// </summary>
        double _elapsed = 0;
        /// <summary>
        /// Milliseconds since the screen was built; A, B and Y are ignored until it reaches 1500.
        /// </summary>
        double _elapsedFMA = 0;
        /// <summary>
        /// True once _elapsed passes 200 ms; thumbstick moves need it.
        /// </summary>
        bool _PressButtonAllowed = false;
     
        Microsoft.Xna.Framework.Game _game;
        private Texture2D _bpixel;
        private Texture2D _background;
        private Texture2D _leftArrow;
        private Texture2D _rightArrow;

        public bool _IHaveBack = false;

        // Alfa value for the screen
        public bool _IHaveSelectedAge = false;
        /// <summary>
        /// Fade-in state: the alpha starts at 1 and rises by the increment each time the delay in
        /// seconds runs out. Draw clamps it to 0..255 for every label.
        /// </summary>
        int mAlphaValueForBack = 1;
        int mFadeIncrementForBack = 3;
        double mFadeDelayForBack = .035;
        List<Texture2D> _agesImages = new List<Texture2D>();

        private List<Texture2D> _anim = new List<Texture2D>();


        /// <summary>
        /// Set after 1.5 s and never cleared, so A, B and Y stay enabled from then on.
        /// </summary>
        bool _FirstMovementAllowed = false;

        SoundEffect _beepFX;
        SoundEffect _confirmFX;
        SoundEffect _errorFX;

        // Options
        int _selectedSubOption = 0;
        /// <summary>
        /// Index into both _languages and _flags; it starts from the saved default.
        /// </summary>
        int _selectedLanguage = GameData.LanguageDefault;
        /// <summary>
        /// Index 0..2 into _difficulties.
        /// </summary>
        int _selectedDifficulty = GameData.Difficulty;

        /// <summary>
        /// _languages and _flags are parallel lists, so entry i of one must match entry i of the
        /// other.
        /// </summary>
        List<string> _languages = new List<string>();
        List<Texture2D> _flags = new List<Texture2D>();
        List<string> _difficulties = new List<string>();

        // Controller state
        GamePadState gLastState;
        /// <summary>
        /// gLastState is the previous frame's gamepad state, used to act only on a new press.
        /// </summary>
        GamePadState gstate;

        #endregion




        #region Constructor

        /// <summary>
        /// The background is a content asset name loaded here. The anim frames are indexed by
        /// GameData.MainMenuIndexAnim in Draw.
        /// </summary>
        public OptionScreen(Microsoft.Xna.Framework.Game game, string background, List<Texture2D> anim)
        {
            _sbatch = new SpriteBatch(game.GraphicsDevice);

            _AButton = game.Content.Load<Texture2D>("Textures/Buttons/button_a");
            _BButton = game.Content.Load<Texture2D>("Textures/Buttons/button_b");
            _leftArrow = game.Content.Load<Texture2D>("Screens/arrow_iz");
            _rightArrow = game.Content.Load<Texture2D>("Screens/arrow_de");

            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _game = game;
            _anim = anim;
            _bpixel = game.Content.Load<Texture2D>("Textures/bp");
            _background = game.Content.Load<Texture2D>(background);

            _beepFX = game.Content.Load<SoundEffect>("Sounds/FX/beep");
            _confirmFX = game.Content.Load<SoundEffect>("Sounds/FX/confirm");
            _errorFX = game.Content.Load<SoundEffect>("Sounds/FX/error");

            #region If we are in trial mode

            // The Y texture is loaded only in trial mode, and Draw only uses it under the same
            // check.
            if (Guide.IsTrialMode)
            {
                _YButton = game.Content.Load<Texture2D>("Textures/Buttons/button_y");
            }

            #endregion

            // loading Flags
            _languages.Add("ENGLISH");
            _languages.Add("ESPAÑOL");
            _languages.Add("ITALIANO");
            _languages.Add("FRANÇAIS");


            // Flags are added in the same order as the language names above.
            _flags.Add(game.Content.Load<Texture2D>("Textures/flags/english"));
            _flags.Add(game.Content.Load<Texture2D>("Textures/flags/espanol"));
            _flags.Add(game.Content.Load<Texture2D>("Textures/flags/italy"));
            _flags.Add(game.Content.Load<Texture2D>("Textures/flags/france"));

            
            // The strings are taken once here, so they stay in the language that was active when
            // the screen was built.
            _difficulties.Add(IngameTexts.Dif0);
            _difficulties.Add(IngameTexts.Dif1);
            _difficulties.Add(IngameTexts.Dif2);


            

            // Starts the fade from alpha 1 and clears both flags.
            AlfaValueReset();
        }

        #endregion




        #region AlfaValueReset ----------

        /// <summary>
        /// Sets the fade back to its starting values, so the labels fade in again from nearly
        /// transparent.
        /// </summary>
        private void AlfaValueReset()
        {
            mAlphaValueForBack = 1;
            mFadeIncrementForBack = 3;
            mFadeDelayForBack = .035;

            _IHaveSelectedAge = false;
            _IHaveBack = false;

        }

        #endregion




        #region Update

        /// <summary>
        /// Advances the animation and the timers, then handles the buttons in order: B, A, Y, left,
        /// right, down, up.
        /// </summary>
        public void Update(GameTime gameTime)
        {


            // Steps one frame per update, and after the last frame loops back to frame 80. For
            // example, with 100 frames the index runs 0..99, then 80..99 repeatedly.
            if (GameData.MainMenuIndexAnim < (_anim.Count - 1))
            {
                GameData.MainMenuIndexAnim += 1;
            }
            else
                GameData.MainMenuIndexAnim = 80;

            // For the Timer
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;

            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            _elapsedFMA += gameTime.ElapsedGameTime.TotalMilliseconds;

            // For example, at 60 frames per second this takes about 90 updates.
            if (_elapsedFMA >= 1500)
            {
                _FirstMovementAllowed = true;
            }

            // After the first 0.035 s the delay is reset to 0.005 s, which is shorter than a
            // typical frame, so the alpha then rises by 3 almost every update. From 1 it reaches
            // the clamp of 255 after 85 steps.
            if (mFadeDelayForBack <= 0)
            {
                mFadeDelayForBack = .005;
                mAlphaValueForBack += mFadeIncrementForBack;
            }


            // A 200 ms gap between accepted moves, measured from the last move.
            if (_elapsed > 200)
            {
                _PressButtonAllowed = true;
            }
            else
            {
                _PressButtonAllowed = false;
            }



            // The previous state must be saved before it is overwritten, or the new-press checks
            // below would always see the button as already down.
            gLastState = gstate;
            gstate = GamePad.GetState(GameData.activePlayer);

            // Buttons

            #region Back

            if (gstate.IsButtonDown(Buttons.B) && _FirstMovementAllowed)
            {
                // Leaves without saving: the local selections are simply dropped.
                GameData.AmIPlaying = false;
                GameData.AmIConfiguringOptions = false;
                GameData.BuildNewMainMenu = true;
            }
            #endregion

            #region Save and Back

            if (gstate.IsButtonDown(Buttons.A) && _FirstMovementAllowed)
            {
                // Applies the chosen language and difficulty to the running game, then persists
                // them.
                IngameTexts.ChangeLanguage(_selectedLanguage);
                GameData.LanguageDefault = _selectedLanguage;
                
                GameData.Difficulty = _selectedDifficulty;
                GameData.SetDifficulty(GameData.Difficulty);
                
                // Saves after GameData is updated, so the new language and difficulty are what
                // gets stored.
                SaveGameClass.Save();
                GameData.AmIPlaying = false;
                GameData.AmIConfiguringOptions = false;
                GameData.BuildNewMainMenu = true;
            }

            #endregion


            #region If we are in trial mode

            // Opens the marketplace only in trial mode and when the guide is not already shown.
            if (gstate.IsButtonDown(Buttons.Y) && _FirstMovementAllowed && Guide.IsTrialMode && !Guide.IsVisible)
            {
                Guide.ShowMarketplace(GameData.activePlayer);
            }

            #endregion


            #region Moving Left

            // Acts only on a new press after the 200 ms gap. It changes whichever row
            // _selectedSubOption points at and stops at index 0.
            if (gstate.IsButtonDown(Buttons.LeftThumbstickLeft) && _PressButtonAllowed && !gLastState.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                // Row 0 is language, row 1 is difficulty.
                if (_selectedSubOption == 0 && _selectedLanguage > 0)
                {
                    _beepFX.Play();
                    _selectedLanguage -= 1;
                }

                if (_selectedSubOption == 1 && _selectedDifficulty > 0)
                {
                    _beepFX.Play();
                    _selectedDifficulty -= 1;
                }

                _PressButtonAllowed = false;
                _elapsed = 0;
            }

            #endregion


            #region Moving Right

            // The timer is reset below even when the stick was already held, so holding right
            // keeps restarting the 200 ms gap.
            if (gstate.IsButtonDown(Buttons.LeftThumbstickRight) && _PressButtonAllowed)
            {
                if (!gLastState.IsButtonDown(Buttons.LeftThumbstickRight))
                {

                    if (_selectedSubOption == 0 && _selectedLanguage < _languages.Count - 1)
                    {
                        _beepFX.Play();
                        _selectedLanguage += 1;
                    }

                    // The upper bound 2 is the last index of the three difficulty strings.
                    if (_selectedSubOption == 1 && _selectedDifficulty < 2)
                    {
                        _beepFX.Play();
                        _selectedDifficulty += 1;
                    }
                }

                _PressButtonAllowed = false;
                _elapsed = 0;
            }

            #endregion


            #region Gamer down

            // Moves the selection down to the difficulty row; the row index never goes past 1.
            if (gstate.IsButtonDown(Buttons.LeftThumbstickDown) && _selectedSubOption < 1 && _PressButtonAllowed && !gLastState.IsButtonDown(Buttons.LeftThumbstickDown))
            {
                _beepFX.Play();
                _selectedSubOption += 1;

                _PressButtonAllowed = false;
                _elapsed = 0;
            }

            #endregion


            #region Gamer Up

            // Moves the selection back up to the language row; the row index never goes below 0.
            if (gstate.IsButtonDown(Buttons.LeftThumbstickUp) && _selectedSubOption > 0 && _PressButtonAllowed && !gLastState.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                _beepFX.Play();
                _selectedSubOption -= 1;

                _PressButtonAllowed = false;
                _elapsed = 0;
            }

            #endregion



        }

        #endregion






        #region Draw

        /// <summary>
        /// Every label is drawn twice: a gray copy offset by 2 pixels down and right as a shadow,
        /// then the white text on top. Both copies use the clamped fade alpha.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            _sbatch.Begin();
            // Clearing after Begin is fine because SpriteBatch draws nothing until End.
            _game.GraphicsDevice.Clear(Color.Black);

            _sbatch.Draw(_background, Vector2.Zero, Color.White);

            // Draws the current animation frame, whose index is advanced by Update.
            _sbatch.Draw(_anim[GameData.MainMenuIndexAnim], new Vector2(632, 76), Color.White);

            // Stretches the pixel texture over the whole screen with black at 0.3 alpha, darkening
            // the background behind the text.
            _sbatch.Draw(_bpixel, new Rectangle(0, 0, GameSettings.Width, GameSettings.Height), new Color(0f, 0f, 0f, .3f));

            _sbatch.DrawString(GlobalResources.Texts_40p, IngameTexts.Options, new Vector2(117, 132), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_40p, IngameTexts.Options, new Vector2(115, 130), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            _sbatch.Draw(_AButton, new Rectangle(85, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackSaving, new Vector2(152, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackSaving, new Vector2(150, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));


            _sbatch.Draw(_BButton, new Rectangle(350, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackWOSaving, new Vector2(417, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackWOSaving, new Vector2(415, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            #region Show how to buy if we are in trial mode

            if (Guide.IsTrialMode)
            {
                string BuyMessage = "";
                Color ButtonColor;
                // When purchase is not possible, the Y icon is grayed and a different message is
                // shown.
                if (GameData.CanIPurchase())
                {
                    BuyMessage = IngameTexts.Purchase;


                    ButtonColor = new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
                }
                else
                {
                    BuyMessage = IngameTexts.LoginPurchase;
                    ButtonColor = new Color((byte)100, (byte)100, (byte)100, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
                }
                _sbatch.Draw(_YButton, new Rectangle(615, 600, 45, 45), ButtonColor);
                _sbatch.DrawString(GlobalResources.Texts_15p, BuyMessage, new Vector2(682, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, BuyMessage, new Vector2(680, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            }

            #endregion



            #region Language

                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Language, new Vector2(117, 280), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                // flag
                _sbatch.Draw(_flags[_selectedLanguage], new Rectangle(300, 274, 30, 30), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                // Uses the same index as the flag, so the name and the flag always match.
                _sbatch.DrawString(GlobalResources.Texts_15p, _languages[_selectedLanguage], new Vector2(360, 279), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Language, new Vector2(115, 278), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                // flag
                _sbatch.Draw(_flags[_selectedLanguage], new Rectangle(298, 272, 30, 30), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                _sbatch.DrawString(GlobalResources.Texts_15p, _languages[_selectedLanguage], new Vector2(358, 277), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            
            #endregion



            #region Difficulty

            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Difficulty, new Vector2(117, 320), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            // Shows the difficulty name for the current selection.
            _sbatch.DrawString(GlobalResources.Texts_15p, _difficulties[_selectedDifficulty], new Vector2(300, 320), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Difficulty, new Vector2(115, 318), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, _difficulties[_selectedDifficulty], new Vector2(298, 318), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            #endregion



            #region Arrow Right And Left

            // Places the arrows on the selected row: y is 270 for language and 310 for difficulty,
            // 40 pixels apart like the rows.
            _sbatch.Draw(_leftArrow, new Rectangle(254, 270 + (_selectedSubOption * 40), _leftArrow.Width, _leftArrow.Height), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.Draw(_rightArrow, new Rectangle(520, 270 + (_selectedSubOption * 40), _rightArrow.Width, _rightArrow.Height), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));


            #endregion

            _sbatch.End();
        }

        #endregion

    }
}
