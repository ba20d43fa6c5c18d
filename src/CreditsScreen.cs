/*
 * Shows the credits page: a background image, a looping animation, a dimming overlay and a
 * vertically centred caption that fades in, with a back prompt and, in trial mode, a purchase
 * prompt. The owner calls Update and then Draw each frame. Update advances the animation index
 * kept in GameData, steps two alpha counters on timers and reads keyboard and gamepad input, while
 * Draw renders with those alphas. The screen is left only by setting GameData flags
 * (AmISeeingCredits, AmIPlaying, BuildNewMainMenu) that other code reads, and input is ignored for
 * the first two seconds.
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

namespace LaserBreaker
{
    class CreditsScreen
    {
        #region Fields
        SpriteBatch _sbatch;
        Game _game;
        Texture2D _image;

        Texture2D _bpixel;

        /// <summary>
        /// Set only in Update, and only when the main alpha has dropped to zero or below.
        /// </summary>
        public bool _ImFinished = false;

        Texture2D _BButton;
        Texture2D _YButton;
        /// <summary>
        /// Milliseconds accumulated by Update since construction; input is accepted once this
        /// passes 2000.
        /// </summary>
        double _elapsed = 0;
        bool _PressButtonAllowed;
        string _Caption;

        /// <summary>
        /// Draw indexes this list with GameData.MainMenuIndexAnim, so the list must hold more
        /// entries than that index ever reaches.
        /// </summary>
        List<Texture2D> _anim = new List<Texture2D>();

        #region Fade Effect
        // the alpha 'speed'
        int mAlphaValue = 1;
        /// <summary>
        /// Main fade: each time the delay runs out, the alpha grows by the increment. This alpha
        /// drives the caption and the back prompt.
        /// </summary>
        int mFadeIncrement = 3;
        double mFadeDelay = .035;

        /// <summary>
        /// Second fade, used only for the trial purchase prompt. After its first step it waits a
        /// much shorter delay than the main fade.
        /// </summary>
        int mAlphaValueForBack = 1;
        int mFadeIncrementForBack = 3;
        double mFadeDelayForBack = .035;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Textures come from game.Content here, not from GameData.GlobalContentManager. The Y
        /// button is loaded only in trial mode, and Draw uses it only in trial mode.
        /// </summary>
        public CreditsScreen(Game game, string asset, List<Texture2D> anim)
        {
            _image = game.Content.Load<Texture2D>(asset);
            _game = game;
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _BButton = game.Content.Load<Texture2D>("Textures/Buttons/button_b");
            _anim = anim;
            _bpixel = game.Content.Load<Texture2D>("Textures/bp");

            _Caption = IngameTexts.CreditsContent;

            // Load Button Y for Trial Mode
            if (Guide.IsTrialMode)
            {
                _YButton = game.Content.Load<Texture2D>("Textures/Buttons/button_y");
            }

            // Set default Fade Values
            AlfaValueReset();

        }

        /// <summary>
        /// Restores both fades to their starting state: alpha 1, almost transparent, rising in
        /// steps of 3 after a 0.035 s delay.
        /// </summary>
        private void AlfaValueReset()
        {
            mAlphaValue = 1;
            mFadeIncrement = 3;
            mFadeDelay = .035;

            mAlphaValueForBack = 1;
            mFadeIncrementForBack = 3;
            mFadeDelayForBack = .035;
        }
        #endregion

        #region Update and Draw
        public void Update(GameTime gameTime)
        {

            #region SEZ Animation
            // Once the last frame is reached, the index jumps back to 80 rather than 0, so after
            // the first pass only frames 80 onward repeat.
            if (GameData.MainMenuIndexAnim < _anim.Count - 1)
            {
                GameData.MainMenuIndexAnim++;
            }
            else
            {
                GameData.MainMenuIndexAnim = 80;
            }
            #endregion

            #region Fade Effect
            // Both delays count down by the real seconds of this frame.
            mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;
            // track how long the game has been running
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;


            // see if it's time to fade
            if (mFadeDelay <= 0)
            {
                // The delay is reset without carrying the overshoot. At 60 fps (about 0.0167 s a
                // frame) it goes 0.0183, then 0.0016, then below zero, so the alpha rises by 3
                // every third frame and takes 85 steps, about 4.25 s, to go from 1 to 255.
                mFadeDelay = .035;			// reset delay
                mAlphaValue += mFadeIncrement;

                if (mAlphaValue <= 0)
                {
                    _ImFinished = true;
                }
            }
            if (mFadeDelayForBack <= 0)
            {
                // Any frame longer than 0.005 s empties this delay, so at 60 fps the back alpha
                // rises by 3 on every Update and reaches 255 after 85 frames, about 1.4 s.
                mFadeDelayForBack = .005;			// reset delay
                mAlphaValueForBack += mFadeIncrementForBack;
            }

            // Allow Btn Click after 2 sec
            if (_elapsed > 2000)
            {
                _PressButtonAllowed = true;
            }
            #endregion

            #region Get Input From Player
            KeyboardState keyboard = Keyboard.GetState();

            // Keyboard B and gamepad B set the same flags. The flags are written on every frame
            // the button is held.
            if (keyboard.IsKeyDown(Keys.B) && _PressButtonAllowed)
            {
                GameData.AmISeeingCredits = false;


                // Play Main Menu
                GameData.AmIPlaying = false;
                GameData.BuildNewMainMenu = true;
            }

            // Only the active player's gamepad is read on this screen.
            GamePadState gamepad = GamePad.GetState(GameData.activePlayer);
            if (gamepad.IsButtonDown(Buttons.B) && _PressButtonAllowed)
            {
                GameData.AmISeeingCredits = false;

                // Play Main Menu
                GameData.AmIPlaying = false;
                GameData.BuildNewMainMenu = true;
            }

            // Ger Full Version IF ITS TRIAL MODE
            if (gamepad.IsButtonDown(Buttons.Y) && _PressButtonAllowed && Guide.IsTrialMode && !Guide.IsVisible)
            {
                // Show Guide
                Guide.ShowMarketplace(GameData.activePlayer);
            }

            #endregion

        }

        public void Draw(GameTime gameTime)
        {
            // Clear Screen
            _game.GraphicsDevice.Clear(Color.Black);

            _sbatch.Begin();

            // Credits Content
            _sbatch.Draw(_image, Vector2.Zero, Color.White);

            // Draw SEZ
            _sbatch.Draw(_anim[GameData.MainMenuIndexAnim], new Vector2(632, 76), Color.White);

            // Draw blackPixel
            _sbatch.Draw(_bpixel, new Rectangle(0, 0, GameSettings.Width, GameSettings.Height), new Color(0, 0, 0, 0.3f));


            #region Caption
            Vector2 measure = GlobalResources.Texts_15p.MeasureString(_Caption);
            // Centres the caption vertically. For example, a 720 px viewport and 200 px of text
            // give 260, and the caption is drawn 15 px higher, at 245.
            float positionY = _sbatch.GraphicsDevice.Viewport.Height / 2 - measure.Y / 2;

            // A dark grey copy offset 2 px right and down acts as a shadow under the white copy.
            // The alpha is clamped before the byte cast because mAlphaValue keeps growing past
            // 255, and a bare cast would wrap (258 becomes 2).
            _sbatch.DrawString(GlobalResources.Texts_15p, _Caption, new Vector2(182, positionY - 13), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, _Caption, new Vector2(180, positionY - 15), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            #endregion



            // The back prompt shares the caption's alpha, so it fades in together with the
            // caption.
            _sbatch.Draw(_BButton, new Rectangle(350, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(417, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(415, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

            if (Guide.IsTrialMode)
            {
                #region Next Controls

                string Caption;

                Color a;

                // Only the caption and the Y button's tint depend on this: white when purchase is
                // possible, grey 100 when the player must sign in first.
                if (GameData.CanIPurchase())
                {
                    Caption = IngameTexts.Purchase;
                    a = new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
                }
                else
                {
                    Caption = IngameTexts.LoginPurchase;
                    a = new Color((byte)100, (byte)100, (byte)100, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
                }


                _sbatch.Draw(_YButton, new Rectangle(615, 600, 45, 45), a);
                _sbatch.DrawString(GlobalResources.Texts_15p, Caption, new Vector2(682, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, Caption, new Vector2(680, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                #endregion
            }

            _sbatch.End();
        }
        #endregion

    }
}
