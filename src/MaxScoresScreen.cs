/*
 * Shows the high-score screen, with either the arcade table or the panic-mode table over a
 * background image and a looping animation. Update advances the fade timers and the shared
 * animation frame, then reads keyboard and gamepad input. After a 2000 ms lock, left and right
 * switch tables, and B sets GameData flags asking the owner to rebuild the main menu. In trial
 * mode, Y opens the marketplace. Draw renders every table element with the alpha from mAlphaValue,
 * so each table switch fades the table in again, while the purchase prompt uses its own fade.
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
    class MaxScoresScreen
    {
        SpriteBatch _sbatch;
        Game _game;
        Texture2D _image;
        Texture2D _bpixel;        

        Texture2D _flechai;
        Texture2D _flechad; 
        
        public bool _ImFinished = false;

        /// <summary>
        /// Table fade state: alpha starts at 1 and rises by 3 every 0.035 s, and Draw clamps it to
        /// 255. Reaching 255 takes about 85 steps, roughly 3 s.
        /// </summary>
        int mAlphaValue = 1;
        int mFadeIncrement = 3;
        double mFadeDelay = .035;

        /// <summary>
        /// Separate fade for the trial purchase prompt. After its first step the delay resets to
        /// 0.005 s, so its 85 steps take only about 0.43 s, and a table switch never resets it.
        /// </summary>
        int mAlphaValueForBack = 1;
        int mFadeIncrementForBack = 3;
        double mFadeDelayForBack = .035;
        Texture2D _BButton;
        Texture2D _YButton;
        /// <summary>
        /// Milliseconds since the screen opened or since the last table switch; it gates all input.
        /// </summary>
        double _elapsed;
        bool _PressButtonAllowed;
        /// <summary>
        /// Arcade is shown first. Every switch sets exactly one of these two flags.
        /// </summary>
        bool _showSurvivalMode;
        bool _showArcadeMode = true;
        /// <summary>
        /// Frames of the background animation, indexed through GameData.MainMenuIndexAnim, which
        /// other screens also use.
        /// </summary>
        List<Texture2D> _anim;

        //Constructor
        public MaxScoresScreen(Game game, String asset, List<Texture2D> anim)
        {
            _image = game.Content.Load<Texture2D>(asset);
            _game = game;
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _BButton = game.Content.Load<Texture2D>(@"Textures/Buttons/button_b");
            _anim = anim;

            _bpixel = game.Content.Load<Texture2D>("Textures/bp");

            _flechai = game.Content.Load<Texture2D>("Screens/arrow_iz");
            _flechad = game.Content.Load<Texture2D>("Screens/arrow_de");

            // The Y icon is loaded only in trial mode, and Draw uses it only under the same check.
            if (Guide.IsTrialMode)
            {
                _YButton = game.Content.Load<Texture2D>(@"Textures/Buttons/button_y");
            }

            AlfaValueReset();        
        }

        /// <summary>
        /// Restores only the table fade, not the purchase prompt's fade, so switching tables makes
        /// the table fade in from nearly transparent again.
        /// </summary>
        private void AlfaValueReset()
        {
            mAlphaValue = 1;
            mFadeIncrement = 3;
            mFadeDelay = .035;
        }
        //Update loop
        public void Update(GameTime gameTime)
        {
            // The fade delays count down in seconds, while _elapsed counts up in milliseconds.
            mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;            
            
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // The frame advances once per Update, not by time. At the last frame it wraps to 80
            // instead of 0, so with 120 frames it plays 0 to 119 once and then loops 80 to 119.
            if (GameData.MainMenuIndexAnim < _anim.Count - 1)
            {
                GameData.MainMenuIndexAnim++;
            }
            else
            {
                GameData.MainMenuIndexAnim = 80;
            }

            // Each time the delay expires, alpha takes one step. _ImFinished is raised only if
            // alpha reaches zero or below.
            if (mFadeDelay <= 0)
            {
                mFadeDelay = .035;
                mAlphaValue += mFadeIncrement;
                if (mAlphaValue <= 0)
                {
                    _ImFinished = true;
                }
            }

            if (mFadeDelayForBack <= 0)
            {
                mFadeDelayForBack = .005;
                mAlphaValueForBack += mFadeIncrementForBack;
            }
            // The permission is recalculated every frame. Resetting _elapsed on a switch therefore
            // locks input for another 2 s, which stops a held arrow from flipping the tables back
            // and forth.
            if (_elapsed > 2000)
            {
                _PressButtonAllowed = true;
            }
            else
            {
                _PressButtonAllowed = false;
            }
            KeyboardState keystate = Keyboard.GetState();

            // This class does not close itself: it only sets the GameData flags, and the owner
            // reacts to them. The gamepad B button does the same.
            if (keystate.IsKeyDown(Keys.B) && _PressButtonAllowed)
            {
                GameData.AmISeeingMaxScores = false;
                GameData.AmIPlaying = false;
                GameData.BuildNewMainMenu = true;
            }

            // Right works only from the arcade table and Left only from the panic table. Each
            // switch restarts the input lock and the table fade.
            if (keystate.IsKeyDown(Keys.Right) && _PressButtonAllowed && _showArcadeMode == true)
            {
                _showArcadeMode = false;
                _showSurvivalMode = true;
                _elapsed = 0;
                _PressButtonAllowed = false;
                AlfaValueReset();
            }
            if (keystate.IsKeyDown(Keys.Left) && _PressButtonAllowed && _showArcadeMode == false)
            {
                _showArcadeMode = true;
                _showSurvivalMode = false;
                _elapsed = 0;
                _PressButtonAllowed = false;
                AlfaValueReset();
            }

            //GamePad Management
            GamePadState gp = GamePad.GetState(GameData.activePlayer);

            if (gp.IsButtonDown(Buttons.B) && _PressButtonAllowed)
            {
                GameData.AmISeeingMaxScores = false;
                GameData.AmIPlaying = false;
                GameData.BuildNewMainMenu = true;
            }

            // The Guide.IsVisible check keeps a held Y from opening the marketplace again while
            // the guide is already on screen.
            if (gp.IsButtonDown(Buttons.Y) && _PressButtonAllowed && Guide.IsTrialMode == true && !Guide.IsVisible)
            {
                Guide.ShowMarketplace(GameData.activePlayer);
            }


            // The left thumbstick mirrors the arrow keys, with the same one-way conditions.
            if (gp.IsButtonDown(Buttons.LeftThumbstickRight) && _PressButtonAllowed && _showArcadeMode == true)
            {
                _showArcadeMode = false;
                _showSurvivalMode = true;
                _elapsed = 0;
                _PressButtonAllowed = false;
                AlfaValueReset();
            }
            if (gp.IsButtonDown(Buttons.LeftThumbstickLeft) && _PressButtonAllowed && _showArcadeMode == false)
            {
                _showArcadeMode = true;
                _showSurvivalMode = false;
                _elapsed = 0;
                _PressButtonAllowed = false;
                AlfaValueReset();
            }
        }
        //Draw loop
        public void Draw(GameTime gameTime)
        {            
            _game.GraphicsDevice.Clear(Color.Black);
            _sbatch.Begin();
            _sbatch.Draw(_image, Vector2.Zero, Color.White);
            
            _sbatch.Draw(_anim[GameData.MainMenuIndexAnim], new Vector2(632, 76), Color.White);
            // A full-screen black overlay at 30% opacity darkens the background and animation
            // before any text is drawn.
            _sbatch.Draw(_bpixel,new Rectangle(0,0,GameSettings.Width,GameSettings.Height),new Color(0.0f,0.0f,0.0f,0.3f));


            // Each text is drawn twice: a grey shadow 2 px down and right, then white. Alpha is
            // mAlphaValue clamped to 0-255 and cast to byte.
            _sbatch.DrawString(GlobalResources.Texts_15p, "GAMERTAG", new Vector2(162, 172), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, "LEVEL", new Vector2(382, 172), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, "SCORE", new Vector2(502, 172), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

            _sbatch.DrawString(GlobalResources.Texts_15p, "GAMERTAG", new Vector2(160, 170), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, "LEVEL", new Vector2(380, 170), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, "SCORE", new Vector2(500, 170), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

            // Survival is checked first, so it wins if both flags are ever set. Rows are spaced 30
            // px apart from y = 200, so row 3 sits at y = 290 with its shadow at 292. The row
            // count follows the saved list, with no cap here.
            if (_showSurvivalMode)
            {
                _sbatch.DrawString(GlobalResources.Texts_15p, "PANIC MODE", new Vector2(281, 127), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, "PANIC MODE", new Vector2(280, 125), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                for (Int32 i = 0; i < GameData.saveData.maxScoresSurvival.Count; ++i)
                {
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScoresSurvival[i]._gamertag, new Vector2(162, 202 + (30 * i)), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScoresSurvival[i]._level.ToString(), new Vector2(382, 202 + (30 * i)), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScoresSurvival[i]._score.ToString(), new Vector2(502, 202 + (30 * i)), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScoresSurvival[i]._gamertag, new Vector2(160, 200 + (30 * i)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScoresSurvival[i]._level.ToString(), new Vector2(380, 200 + (30 * i)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScoresSurvival[i]._score.ToString(), new Vector2(500, 200 + (30 * i)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                }
            }
            else if (_showArcadeMode)
            {
                _sbatch.DrawString(GlobalResources.Texts_15p, "ARCADE MODE", new Vector2(282, 127), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, "ARCADE MODE", new Vector2(280, 125), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

                // Same column and row layout as the panic table, but read from maxScores.
                for (int i = 0; i < GameData.saveData.maxScores.Count; ++i)
                {
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScores[i]._gamertag, new Vector2(162, 202 + (30 * i)), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScores[i]._level.ToString(), new Vector2(382, 202 + (30 * i)), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScores[i]._score.ToString(), new Vector2(502, 202 + (30 * i)), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScores[i]._gamertag, new Vector2(160, 200 + (30 * i)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScores[i]._level.ToString(), new Vector2(380, 200 + (30 * i)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _sbatch.DrawString(GlobalResources.Texts_15p, GameData.saveData.maxScores[i]._score.ToString(), new Vector2(500, 200 + (30 * i)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                }
            }
            // The left arrow sits beside the panic title to point back. The right arrow follows
            // "ARCADE MODE": its x is 280 plus the measured text width plus a 10 px gap, so a 150
            // px title puts it at 440.
            if (_showSurvivalMode)
            {
                _sbatch.Draw(_flechai, new Vector2(245, 117), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            }
            if (_showArcadeMode)
            {
                _sbatch.Draw(_flechad, new Vector2(280 + GlobalResources.Texts_15p.MeasureString("ARCADE MODE").X + 10, 117), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            }

            _sbatch.Draw(_BButton, new Rectangle(350, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
           _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(417, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(415, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

            // The purchase prompt fades with mAlphaValueForBack. Its text and the Y icon are drawn
            // in grey with the sign-in text when GameData.CanIPurchase returns false, and in white
            // otherwise.
            if (Guide.IsTrialMode)
            {
                String buttonPurchase;
                Color ButtonFontColor;

                if (GameData.CanIPurchase())
                {
                    buttonPurchase = IngameTexts.Purchase;
                    ButtonFontColor = new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
                }
                else
                {
                    buttonPurchase = IngameTexts.LoginPurchase;
                    ButtonFontColor = new Color((byte)100, (byte)100, (byte)100, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255));
                }
                _sbatch.Draw(_YButton, new Rectangle(615, 600, 45, 45), ButtonFontColor);
                _sbatch.DrawString(GlobalResources.Texts_15p, buttonPurchase, new Vector2(682, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, buttonPurchase, new Vector2(680, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            }


            _sbatch.End();
        }
    }
}
