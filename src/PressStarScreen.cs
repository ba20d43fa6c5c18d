/*
 * Title screen shown before the main menu. It shows an important notice for 17 seconds, then plays
 * the main-menu animation under a pulsing "press start to continue" prompt. The prompt's first
 * full fade-in unlocks input. A Start press on any of four gamepads, or the A key, then picks the
 * active player, asks them to sign in if needed, copies profile data into GameData and raises the
 * flags that hide this screen and build the main menu. Draw only reads the alpha values and
 * animation index that Update sets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace LaserBreaker
{
    class PressStarScreen
    {
        #region Members
        SpriteBatch _sbatch;
        Texture2D _bpixel;
        Game _game;
        Texture2D _StartButton;
        Texture2D _flechai;
        Texture2D _flechad;
        List<Texture2D> _mainMenuAnim = new List<Texture2D>();
        public bool _ImFinished;
        public bool _UCanMoveInMenu = true;
        public bool _showMenu;
        public bool _IHaveSelectedAnOption;
        public int _selectedOption;
        double _elapsed;
        int _positionPressStart;

        Block _image;
        string _asset;

        bool _FirstMovementAllowed;

        Song intro;
        bool _playing;
        #endregion

        List<SignedInGamer> _gamer;
        public PressStarScreen(Game game, string asset, List<Texture2D> mainMenuAnim, List<SignedInGamer> gamer)
        {
            _image = new Block(game, asset, 0, 0, Vector2.Zero, false, 0, new Point(1280, 720), new Point(1280, 720));
            _StartButton = game.Content.Load<Texture2D>(@"Textures/Buttons/button_start");
            _flechai = game.Content.Load<Texture2D>(@"Screens/arrow_iz");
            _flechad = game.Content.Load<Texture2D>(@"Screens/arrow_de");
            _bpixel = game.Content.Load<Texture2D>(@"Textures/bp");
            _game = game;
            _asset = asset;
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _positionPressStart = 800;
            _mainMenuAnim = mainMenuAnim;

            //Inicializa la musica
            MediaPlayer.IsRepeating = true;

            intro = game.Content.Load<Song>(@"Sounds/Music/intro");

            _gamer = gamer;
            // Puts the fade values, timers and animation index into their starting state.
            Restart();

            
        }

        /// <summary>
        /// Resets the screen so it can be shown again. _playing is left as it is, so the intro
        /// music is not started again.
        /// </summary>
        public void Restart()
        {
            _ImFinished = false;
            _showMenu = false;
            _FirstMovementAllowed = false;
            _elapsed = 0;
            GameData.MainMenuIndexAnim = 0;
            AlfaValueReset();
        }

        /// <summary>
        /// Two fade channels: the plain one pulses the prompt, and the FB one only rises, fading in
        /// the background image and the notice.
        /// </summary>
        int mAlphaValue;
        int mAlphaValueFB;

        int mFadeIncrement;
        int mFadeIncrementFB;

        /// <summary>
        /// Seconds left before the next fade step of each channel.
        /// </summary>
        double mFadeDelay;
        double mFadeDelayFB;
        /// <summary>
        /// Both channels start at alpha 1, step by 3 and wait 0.035 s before their first step.
        /// </summary>
        private void AlfaValueReset()
        {
            mAlphaValue = 1;
            mFadeIncrement = 3;
            mFadeDelay = .035;
            mAlphaValueFB = 1;
            mFadeIncrementFB = 3;
            mFadeDelayFB = .035;
        }

        public void Update(GameTime gameTime)
        {
            #region control de que el control este conectado
            // With no device recorded in GameData, nothing advances: no timing, music, fades or
            // input.
            if (GameData.device == null)
            {
                return;
            }
            #endregion

            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // Mirrors Restart for a request made through GameData but leaves the fade values
            // untouched. Clearing the flag makes it run once.
            if (GameData.BuildANewPressStartScreen)
            {
                _ImFinished = false;
                _showMenu = false;
                _FirstMovementAllowed = false;
                _elapsed = 0;
                GameData.MainMenuIndexAnim = 0;
                GameData.BuildANewPressStartScreen = false;
            }

            #region reproduccion de motivo principal
            if (!_playing)
            {
                MediaPlayer.Play(intro);
                _playing = true;
            }
            #endregion

            // After 17000 ms of updates the notice gives way to the menu animation.
            if (_elapsed > 17000 && !GameData.ImportantNoticeShown)
            {
                GameData.ImportantNoticeShown = true;
                _elapsed = 0;                            
            }

            if(GameData.ImportantNoticeShown)
            {
              // Moves one frame per update rather than per unit of time, so the animation speed
              // follows the update rate. Past the last frame the index is set to 80, and Draw
              // indexes the list with it.
              if(GameData.MainMenuIndexAnim < _mainMenuAnim.Count - 1)
              {
                  GameData.MainMenuIndexAnim ++;
              }
              else
              {
              GameData.MainMenuIndexAnim = 80;                                               
              }
            }

            #region Fade de textos
            mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;
            mFadeDelayFB -= gameTime.ElapsedGameTime.TotalSeconds;


            if (GameData.ImportantNoticeShown)
            {
                if (mFadeDelay <= 0)
                {

                    // The delay is reset rather than reduced, so at most one step happens per
                    // update. At 60 updates a second each update already exceeds 0.005 s, so alpha
                    // moves by 3 every frame.
                    mFadeDelay = .005;

                    //increase/decrease the alpha value
                    mAlphaValue += mFadeIncrement;

                    //check if it has finished a cycle
                    if (mAlphaValue > 255)
                    {
                        // Starting at 1 in steps of 3, the value first passes 255 at 256, after 85
                        // steps. That unlocks input and flips the step to -3. The prompt then
                        // fades down to -2, flips again and keeps pulsing, and Draw clamps it to
                        // 0–255.
                        _FirstMovementAllowed = true;
                    }

                    //reverse if we've reached the end
                    if (mAlphaValue >= 255 || mAlphaValue <= 0)
                    {
                        mFadeIncrement *= -1;
                    }
                }
            }

            // Runs from the first update, even during the notice, and never reverses. Draw clamps
            // it, so the image and notice stay fully visible after about 85 steps.
            if(mFadeDelayFB <= 0)
            {
              mFadeDelayFB = .005;

                 //increase/decrease the alpha value
                mAlphaValueFB += mFadeIncrementFB;        
            }
            #endregion

            if (_positionPressStart > 400)
            {
                _positionPressStart -= 3;
            }

            #region Press to start
            // Input is ignored until the prompt has faded in fully once.
            if(_FirstMovementAllowed)
              for (PlayerIndex id = 0; id <= PlayerIndex.Four; id++)
            {
                
                    // The keyboard check does not depend on id, so the A key is caught on the
                    // first pass and makes PlayerIndex.One active.
                    if (GamePad.GetState(id).Buttons.Start == ButtonState.Pressed 
                        || Keyboard.GetState().IsKeyDown(Keys.A)
                        )
                    {
                        GameData.activePlayer = id;
                        GameData.OnePlayerGamer = Gamer.SignedInGamers[GameData.activePlayer];                        

                        // With no signed-in gamer on that controller, the sign-in guide opens for
                        // one pane limited to online profiles, and the loop goes on to the other
                        // controllers.
                        if (GameData.OnePlayerGamer == null && !Guide.IsVisible)
                        {                           
                            Guide.ShowSignIn(1, true);
                        }

                        // Once a gamer is found, their profile, picture and gamertag are copied
                        // into GameData. The break stops later controllers from overwriting the
                        // active player.
                        if (GameData.OnePlayerGamer != null)
                        {
                            GameData.ActiveProfile = GameData.OnePlayerGamer.GetProfile();
                            GameData.gamertagImage = GameData.ActiveProfile.GamerPicture;
                            GameData.gamertag = GameData.OnePlayerGamer.Gamertag;   
                            
                            AlfaValueReset();
                            GameData.HidePressStartScreen = true;
                            GameData.BuildNewMainMenu = true;
                            break;
                        }
                    }
                
            }
            #endregion
        }

        #region Render
        public void Draw(GameTime gameTime)
        {
            _game.GraphicsDevice.Clear(Color.Black);

            _sbatch.Begin();
            _image.DrawWithFade(gameTime, mAlphaValueFB);

            if (!GameData.ImportantNoticeShown)
            {
                // Each text is drawn twice: a dark grey copy 2 pixels down and right as a shadow,
                // then white on top. Both use the clamped alpha cast to a byte.
                _sbatch.DrawString(GlobalResources.Texts_30p, IngameTexts.ImportantNotice, new Vector2(200 + 2, 150 + 2), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_30p, IngameTexts.ImportantNotice, new Vector2(200, 150), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));

                // The second notice is pushed three lines down with leading newlines instead of a
                // new position.
                _sbatch.DrawString(GlobalResources.Texts_30p, "\n\n\n" + IngameTexts.ImportantNotice2, new Vector2(200 + 2, 150 + 2), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_30p, "\n\n\n"+IngameTexts.ImportantNotice2, new Vector2(200, 150), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
            }
            else
            {
                _sbatch.Draw(_mainMenuAnim[GameData.MainMenuIndexAnim], new Vector2(632, 76), Color.White);
                // Covers the whole screen with 30 % black over the animation frame, so the prompt
                // stands out.
                _sbatch.Draw(_bpixel, new Rectangle(0, 0, GameSettings.Width, GameSettings.Height), new Color(0, 0, 0, .3f));

                #region Texto A start
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Press, new Vector2(102, 279), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.ToContinue, new Vector2(GlobalResources.Texts_15p.MeasureString(IngameTexts.Press).Length() + _StartButton.Width + 103, 279), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

                // The prompt is laid out from the measured width of the Press text. The button
                // starts at that width plus 100, and the second text starts after the button's
                // width plus 101, or plus 103 for its shadow.
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Press, new Vector2(100, 277), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                _sbatch.Draw(_StartButton, new Rectangle((int)GlobalResources.Texts_15p.MeasureString(IngameTexts.Press).Length() + 100, 257, _StartButton.Width, _StartButton.Height), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.ToContinue, new Vector2(GlobalResources.Texts_15p.MeasureString(IngameTexts.Press).Length() + _StartButton.Width + 101, 277), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                #endregion
            }

            _sbatch.End();
        }
       
        #endregion
    }
}
