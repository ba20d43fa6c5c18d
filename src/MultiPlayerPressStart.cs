/*
 * Shows a two-line join prompt for one half of a split screen and watches the gamepads for a
 * second player joining. The constructor picks the text and fixes its position from the offset,
 * Update advances a pulsing alpha and polls the pads, and Draw paints both lines with a drop
 * shadow. _AnimationFinished turns true once another pad presses Start, or at construction when
 * GameData already has player 2 assigned or single play is set.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace LaserBreaker
{
    class MultiPlayerPressStart
    {
        private Vector2 _centerPlayer1;
        private Vector2 _levelNameOrigin;
        private Vector2 _captionNameOrigin;

        private Vector2 _centerLevelName;
        private Vector2 _centerCaption;

        private string _levelName;
        private string _caption;

        private SpriteBatch _spriteBatch;
        private double elapsed;
        public bool _AnimationFinished;

        /// <summary>
        /// Fade state: alpha starts at 1 and moves by 3 per step, the sign flipping at either end,
        /// so it runs 1, 4, ... 256, then down to -2 and back up; Draw clamps it into 0 to 255.
        /// </summary>
        int mAlphaValue = 1;
        int mFadeIncrement = 3;
        double mFadeDelay = .035;

        public MultiPlayerPressStart(GraphicsDevice graphics, ContentManager content, int desplazamiento)
        {
            // Either of these conditions marks the prompt finished from the start, though Update
            // still polls the pads afterwards.
            if (GameData.Player2Asigned)
                _AnimationFinished = true;

            if (GameData.AmIPlayingSingle == true )
                _AnimationFinished = true ;

            _spriteBatch = new SpriteBatch(graphics);
            
            // An offset of 0 selects the first-player text; any other offset selects the
            // second-player prompt.
            if (desplazamiento == 0 )
            {
                _levelName = "Player 1";
                _caption = "Ready";
            }
            else
            {
                _levelName = "Player 2";
                _caption = "Press start";
            }

            // Anchor at a quarter of the width and half the height; for example, on a 1280-wide
            // viewport the anchor X is 320, and an offset of 640 moves the text to 960.
            _centerPlayer1.X = graphics.Viewport.Width / 4;
            _centerPlayer1.Y = graphics.Viewport.Height / 2;
            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2;
            _centerCaption =  GlobalResources.LevelName.MeasureString(_caption) / 2;

            // Subtracting half the measured size centers each string on the anchor; the caption
            // then sits 70 pixels lower.
            _levelNameOrigin = _centerPlayer1 - _centerLevelName;
            _captionNameOrigin = _centerPlayer1 - _centerCaption;
            _levelNameOrigin.X += desplazamiento;
            _captionNameOrigin.X += desplazamiento; 
            _captionNameOrigin.Y += 70;
        }

        public void Update(GameTime gameTime)
        {
            // The time since Update was called last.
            elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // mFadeDelay holds seconds until the next step, 0.035 at first and 0.005 after each
            // step; only one step runs per Update, so when a frame takes longer than 0.005 s the
            // pulse rate follows the frame rate.
            mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;

            if (mFadeDelay <= 0)
            {
                mFadeDelay = .005;
                mAlphaValue += mFadeIncrement;
                if (mAlphaValue >= 255 || mAlphaValue <= 0)
                    mFadeIncrement *= -1;

            }

            // Any of the four pads pressing Start, except the one already playing as
            // GameData.activePlayer, becomes player 2; if several press in the same frame, the
            // highest index wins because each overwrites activePlayer2.
            for (int i = (int)PlayerIndex.One; i <= (int)PlayerIndex.Four; i++)
            {
                if (GamePad.GetState((PlayerIndex)i).Buttons.Start == ButtonState.Pressed)
                {
                    if ((PlayerIndex) i != GameData.activePlayer)
                    {
                        GameData.activePlayer2 = (PlayerIndex)i;
                        GameData.Player2Asigned = true;
                        _AnimationFinished = true;
                    }
                }

            }           
        }

        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();
          
            // Each string is drawn twice, a dark grey copy offset by 2 pixels as a shadow and then
            // the white text on top; only the caption uses the pulsing alpha.
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, new Vector2(_levelNameOrigin.X+2, _levelNameOrigin.Y+2), new Color(70,70,70,255));
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, _levelNameOrigin, Color.White);
            _spriteBatch.DrawString(GlobalResources.LevelName, _caption, new Vector2(_captionNameOrigin.X+2, _captionNameOrigin.Y+2), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.LevelName, _caption, _captionNameOrigin, new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            
            _spriteBatch.End();
        }
        
    }
}
