/*
 * Shows the story screen for levels 1, 6, 11 and so on up to 46. It grants both players an extra
 * life, loads the artwork and story song, and picks the age label, title and story text from the
 * level number. Update plays the song once and runs two fade-ins in sequence: first the picture
 * and age label, then the age title and story lines. Once the second fade has gone far enough,
 * Update accepts A to continue or B to return to the main menu. Draw renders everything with alpha
 * taken from the fade counters, and getInterliniate spaces the wrapped story lines to fit the text
 * area.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LaserBreaker.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker
{
    class HistoryScreen
    {
        /// <summary>
        /// Bounds, in pixels, for the spacing between story lines chosen by getInterliniate.
        /// </summary>
        const float MaxInterliniate = 65;
        const float MinInterliniate = 30;

        SpriteBatch _sbatch;

        Texture2D _baseHistoria;

        Texture2D _AButton, _BButton;

        /// <summary>
        /// Public flag set when A is accepted; MediaPlayer is stopped at the same moment.
        /// </summary>
        public bool _ImFinished;

        double _elapsed;
        /// <summary>
        /// Blocks A and B until the second fade counter passes 350, so input is ignored during the
        /// first seconds of the screen.
        /// </summary>
        bool _PressButtonAllowed;

        /// <summary>
        /// Fade counters. FB drives the picture, the age label and the button prompts; AGE drives
        /// the age title and the story text. Both grow past 255 without limit and are clamped to
        /// 0..255 only when turned into colours in Draw.
        /// </summary>
        int mAlphaValueFB;
        int mAlphaValueAGE;

        int mFadeIncrementFB;
        int mFadeIncrementAGE;

        double mFadeDelayFB;
        double mFadeDelayAGE;

        string _aButtonCaption;
        string _ageCaption;
        string _ageName;
        string _Story;

        Song _storySong;
        bool _IsPlaying;

        List<string> linesToDraw;
        float Interliniate;
        float StartingX;
        float StartingY;
        float MaxY;

        public HistoryScreen(Game game, int level)
        {
            // Every construction adds one life to each player.
            GameData.Lives++;
            GameData.LivesP2++;
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _baseHistoria = GameData.GlobalContentManager.Load<Texture2D>("Levels/backgrounds/basehistoria");
            _AButton = GameData.GlobalContentManager.Load<Texture2D>("Textures/Buttons/button_a");
            _BButton = GameData.GlobalContentManager.Load<Texture2D>("Textures/Buttons/button_b");
            _storySong = GameData.GlobalContentManager.Load<Song>("Sounds/Music/story");

            // The story text area starts at (150, 200) and must end by y = 585, which leaves
            // getInterliniate 385 pixels to share among the lines.
            StartingX = 150;
            StartingY = 200;
            MaxY = 585;

            // Only levels 1, 6, 11 up to 46 have a story. For any other level the texts and
            // linesToDraw stay null, so level must be one of these values before getInterliniate
            // runs.
            if (level == 1)
            {
                _aButtonCaption = IngameTexts.Discover +" "+IngameTexts.Age1Name;
                
                _ageCaption = IngameTexts.Age1Name;
                _ageName = "AGE 1:";
                _Story = IngameTexts.Age1Caption;

                // Story wrapped at 80 characters per line; GetLines always returns at least one
                // line.
                linesToDraw = StringUtils.GetLines(IngameTexts.Age1Caption, 80);
            }

            if (level == 6)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age2Name;
                
                _ageCaption = IngameTexts.Age2Name;
                _ageName = "AGE 2:";
                _Story = IngameTexts.Age2Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age2Caption, 80);
            }

            if (level == 11)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age3Name;
                
                _ageCaption = IngameTexts.Age3Name;
                _ageName = "AGE 3:";
                _Story = IngameTexts.Age3Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age3Caption, 80);
            }

            if (level == 16)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age4Name;
                
                _ageCaption = IngameTexts.Age4Name;
                _ageName = "AGE 4:";
                _Story = IngameTexts.Age4Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age4Caption, 80);
            }

            if (level == 21)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age5Name;
                
                _ageCaption = IngameTexts.Age5Name;
                _ageName = "AGE 5:";
                _Story = IngameTexts.Age5Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age5Caption, 80);
            }

            if (level == 26)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age6Name;
                
                _ageCaption = IngameTexts.Age6Name;
                _ageName = "AGE 6:";
                _Story = IngameTexts.Age6Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age6Caption, 80);
            }

            if (level == 31)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age7Name;
                
                _ageCaption = IngameTexts.Age7Name;
                _ageName = "AGE 7:";
                _Story = IngameTexts.Age7Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age7Caption, 80);
            }

            if (level == 36)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age8Name;
                
                _ageCaption = IngameTexts.Age8Name;
                _ageName = "AGE 8:";
                _Story = IngameTexts.Age8Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age8Caption, 80);
            }

            if (level == 41)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age9Name;
                
                _ageCaption = IngameTexts.Age9Name;
                _ageName = "AGE 9:";
                _Story = IngameTexts.Age9Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age9Caption, 80);
            }

            if (level == 46)
            {
                _aButtonCaption = IngameTexts.Discover + " " + IngameTexts.Age10Name;
                _ageCaption = IngameTexts.Age10Name;
                _ageName = "AGE 10:";
                _Story = IngameTexts.Age10Caption;

                linesToDraw = StringUtils.GetLines(IngameTexts.Age10Caption, 80);
            }

            // Needs linesToDraw and _Story, so it must run after the level selection above.
            Interliniate = getInterliniate();
            Restart();
        }

        /// <summary>
        /// Returns the screen to its starting state: input locked and both fades back at their
        /// first step.
        /// </summary>
        public void Restart()
        {
            _PressButtonAllowed = false;
            _elapsed = 0;
            AlfaValueReset();
        }

        private void AlfaValueReset()
        {
            // Both fades begin at alpha 1 and wait 0.035 s before their first step of 3.
            mAlphaValueFB = 1;
            mFadeIncrementFB = 3;
            mFadeDelayFB = 0.035;

            mAlphaValueAGE = 1;
            mFadeIncrementAGE = 3;
            mFadeDelayAGE = 0.035;
        }

        public void Update(GameTime gameTime)
        {
            // The song starts on the first Update only; _IsPlaying is never cleared, so Restart
            // does not replay it.
            if (!_IsPlaying)
            {
                MediaPlayer.Play(_storySong);
                _IsPlaying = true;
            }

            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // After each wait the delay becomes 0.005 s, but at most one step of 3 is added per
            // call. At 60 frames per second the alpha therefore rises by 3 every frame, reaching
            // 256 from 1 after 85 steps, about 1.4 s.
            mFadeDelayFB -= gameTime.ElapsedGameTime.TotalSeconds;
            if (mFadeDelayFB <= 0)
            {
                mFadeDelayFB = 0.005;
                mAlphaValueFB += mFadeIncrementFB;
            }

            // The second fade only starts once the picture fade reaches full opacity, which puts
            // the two fades in sequence.
            if (mAlphaValueFB >= 255)
            {
                mFadeDelayAGE -= gameTime.ElapsedGameTime.TotalSeconds;
                if (mFadeDelayAGE <= 0)
                {
                    mFadeDelayAGE = 0.005;
                    mAlphaValueAGE += mFadeIncrementAGE;
                }
            }
            
            GamePadState _gamePad = GamePad.GetState(GameData.activePlayer);
            // A and B are read from the active player's pad or the keyboard. Both are tested in
            // the same call, so holding both performs both actions.
            if (_gamePad.IsButtonDown(Buttons.A) || Keyboard.GetState().IsKeyDown(Keys.A))
                if (_PressButtonAllowed)
                {
                    _ImFinished = true;
                    MediaPlayer.Stop();
                }

            if (_gamePad.IsButtonDown(Buttons.B) || Keyboard.GetState().IsKeyDown(Keys.B))
                if (_PressButtonAllowed)
                {
                    // Returns to the main menu: clears the playing flags and asks for a new menu
                    // with its music restarted.
                    GameData.AmIPlayingSingle = false;
                    GameData.AmIPlayingMulti = false;
                    GameData.AmIPlaying = false;
                    GameData.BuildNewMainMenu = true;
                    GameData.RestarMusicInMenu = true;
                    MediaPlayer.Stop();
                }

            // AGE passes 350 at 352, after 117 steps from 1. That is roughly 2 s at 60 frames per
            // second after the first fade ends, well after the button prompts appear at 255.
            if (mAlphaValueAGE > 350 && !_PressButtonAllowed)
                _PressButtonAllowed = true;
        }

        public void Draw(GameTime gameTime)
        {
            int i;

            _sbatch.Begin();

            // Each channel is cast to byte only after clamping, because the fade counters run past
            // 255.
            _sbatch.Draw(_baseHistoria, Vector2.Zero, new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));

            //dibuja la leyenda de la Age
            _sbatch.DrawString(GlobalResources.Texts_40p, _ageName, new Vector2(292, 82), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
            // The age title sits right of the age label: its x is the label's start plus the
            // label's measured width plus a 100 pixel gap.
            _sbatch.DrawString(GlobalResources.Texts_40p, _ageCaption, new Vector2(292, 82) + 
                new Vector2(GlobalResources.Texts_40p.MeasureString(_ageName).X,0) + 
                new Vector2(100,0), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueAGE, 0, 255)));
            
            // Button prompts appear once the title is fully opaque, but A and B only take effect
            // after AGE passes 350.
            if (mAlphaValueAGE >= 255)
            {
                _sbatch.Draw(_AButton, new Rectangle(85, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.StartGame, new Vector2(152, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.StartGame, new Vector2(150, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                
                _sbatch.Draw(_BButton, new Rectangle(350, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(417, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(415, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
            }


            // Each line sits Interliniate pixels below the previous one, with a grey copy 2 pixels
            // up and left drawn first. With 38.5 spacing, the fourth line (i = 3) lands at y = 200
            // + 115.5 = 315.5.
            for (i = 0; i < linesToDraw.Count; i++)
            {
                _sbatch.DrawString(GlobalResources.Texts_17p, linesToDraw[i], new Vector2(StartingX - 2, StartingY + (i * Interliniate) - 2), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueAGE, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_17p, linesToDraw[i], new Vector2(StartingX, StartingY + (i * Interliniate)), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueAGE, 0, 255)));
            }

            //dibuja la leyenda de la Age
            _sbatch.DrawString(GlobalResources.Texts_40p, _ageName, new Vector2(290, 80), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueFB, 0, 255)));
            // The white age header is drawn last so it stays above the story lines; its grey
            // shadow was drawn at the start, 2 pixels down and right.
            _sbatch.DrawString(GlobalResources.Texts_40p, _ageCaption, new Vector2(290, 80) + new Vector2(GlobalResources.Texts_40p.MeasureString(_ageName).X, 0) + new Vector2(100,0), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueAGE, 0, 255)));
            

            _sbatch.End();
        }


        /// <summary>
        /// Spreads 385 pixels evenly over the lines and clamps the result to 30..65. Subtracting
        /// the text height and adding it back cancels out, so the result is 385 divided by the line
        /// count. Five lines give 77, cut to 65; ten give 38.5; fifteen give about 25.7, raised to
        /// 30. The count is never zero because GetLines always returns a line.
        /// </summary>
        private float getInterliniate()
        {
            float result = (MaxY - StartingY) / linesToDraw.Count - GlobalResources.Texts_17p.MeasureString(_Story).Y;

            result += GlobalResources.Texts_17p.MeasureString(_Story).Y;

            if (result > MaxInterliniate)
                result = MaxInterliniate;

            if (result < MinInterliniate)
                result = MinInterliniate;

            return result;
        }

    }
}
