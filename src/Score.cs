/*
 * Tallies and shows one player's end-of-level score on their half of the screen. The constructor
 * loads the running total from GameData for player 1 (offset 0) or player 2 (any other offset).
 * The caller then sets deads, lasersAvailables and _consumedTime before BuildScore adds the level
 * bonus once and writes the total back to GameData. Update fades the text in and sets
 * _AnimationFinished after 4 seconds, Draw shows the breakdown table, and DrawMark shows only the
 * running total.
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
    class Score
    {
        private Vector2 _centerPlayer1;
        private Vector2 _levelNameOrigin;
      
        private Vector2 _centerLevelName ;
     
        private string _levelName;
       
        private SpriteBatch _spriteBatch;
        private double elapsed;
        /// <summary>
        /// Seconds used in the level, set by the caller; read by BuildScore and by the time row in
        /// Draw.
        /// </summary>
        public double _consumedTime;
        public bool _AnimationFinished;
        /// <summary>
        /// Guards BuildScore so the bonus is added at most once per instance.
        /// </summary>
        public bool _scoreAdded;
        /// <summary>
        /// Same fade counters as the other overlays, but Update reverses only at zero, so a value
        /// rising from 1 never turns back; Draw clamps it at 255, giving a fade-in that then stays
        /// opaque.
        /// </summary>
        int mAlphaValue = 1;
        int mFadeIncrement = 3;
        double mFadeDelay = .035;
        private int _deads;
        private int _desplazamiento;
        private int _lasersAvailables;
        private int _gameMode;
        public double _score;
        /// <summary>
        /// Bonus weights: points per laser left, points per unit of _deads, and the time bonus base
        /// from which 100 points per whole second used are taken.
        /// </summary>
        double _laserMultiplier = 500;
        double _deadMultiplier = 1000;
        double _timeBon = 20000;

        /// <summary>
        /// Write-only inputs for BuildScore and Draw; if they are not set before BuildScore runs,
        /// the bonus counts them as zero.
        /// </summary>
        public int deads
        {
            set { _deads=value;}
           
        }
        public int lasersAvailables
        {
            set {_lasersAvailables = value;}
           
        }

        public Score(GraphicsDevice graphics, ContentManager content, int desplazamiento, int gameMode)
        {
            _spriteBatch = new SpriteBatch(graphics);
            _levelName = "Score";
            _desplazamiento = desplazamiento;
            _centerPlayer1.X = graphics.Viewport.Width / 4;
            _centerPlayer1.Y = graphics.Viewport.Height / 4;
             _gameMode = gameMode;
            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2;
            _levelNameOrigin = _centerPlayer1 - _centerLevelName;
            _levelNameOrigin.X += desplazamiento;
            // Offset 0 maps to player 1's stored total and any other value to player 2's;
            // BuildScore uses the same test to write the total back.
            if (desplazamiento == 0)
            {
                _score = GameData.ScoreP1 ;
            }
            else
            {
                _score = GameData.ScoreP2 ;
            }
        }

        public void BuildScore()
        {
            if (_scoreAdded == false )
            {
                // The (int) cast truncates _consumedTime before multiplying. Example: 45.7 s used,
                // 3 lasers and _deads of 2 give 20000 - 4500 + 1500 + 2000 = 19000 added. Above
                // 200 seconds the time term exceeds 20000, so the amount added can be negative.
                _score   += _timeBon - ( (int ) _consumedTime * 100) + (_lasersAvailables * _laserMultiplier) + (_deads * _deadMultiplier);

                if( _desplazamiento == 0)
                {
                    GameData  .ScoreP1= _score;
                }
                else
                {
                    GameData.ScoreP2 = _score;
                }

                _scoreAdded=true ;
            }
        }

        /// <summary>
        /// Changes only this instance's _score; GameData sees the change only if BuildScore runs
        /// afterwards on this instance, since BuildScore writes the whole _score back.
        /// </summary>
        public void AddScore (int scoreplus)
        {
            _score += scoreplus ;
        }
        public void Update(GameTime gameTime)
        {
            // The time since Update was called last.
            elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            
                // Stepping matches the other overlays: the first step comes after 0.035 s, then
                // one every 0.005 s, with at most one step per Update.
                mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;

                if (mFadeDelay <= 0)
                {
                    mFadeDelay = .005;
                    mAlphaValue += mFadeIncrement;
                    if ( mAlphaValue <= 0)
                        mFadeIncrement *= -1;

                }
            // elapsed counts milliseconds, so the results screen reports finished after 4 seconds
            // whatever the fade state.
            if (elapsed > 4000) _AnimationFinished = true;
        }

        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();

            // Every string is drawn as a dark grey shadow offset by 2 pixels followed by white
            // text; the title ignores the fade while the rows use it.
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, new Vector2(_levelNameOrigin.X + 2, _levelNameOrigin.Y + 2), new Color(70, 70, 70, 255));
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, _levelNameOrigin, Color.White);

            // Labels sit 100 pixels left of the title origin and values 150 pixels right of it,
            // with rows at 100, 150, 200 and 300 pixels below.
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Laser bonus: " , new Vector2(_levelNameOrigin.X -98 , _levelNameOrigin.Y + 102), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Time bonus: ", new Vector2(_levelNameOrigin.X -98   , _levelNameOrigin.Y + 152), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Lives bonus: ",  new Vector2(_levelNameOrigin.X - 98, _levelNameOrigin.Y + 202), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Total: ", new Vector2(_levelNameOrigin.X - 98, _levelNameOrigin.Y + 302), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
           
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Laser bonus: ", new Vector2(_levelNameOrigin.X - 100, _levelNameOrigin.Y + 100), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Time bonus: ", new Vector2(_levelNameOrigin.X - 100, _levelNameOrigin.Y + 150), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Lives bonus: ",  new Vector2(_levelNameOrigin.X - 100, _levelNameOrigin.Y + 200), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, "Total: ", new Vector2(_levelNameOrigin.X - 100, _levelNameOrigin.Y + 300), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
           
            // The laser and lives rows show the raw _lasersAvailables and _deads counts, not the
            // points they added.
            _spriteBatch.DrawString(GlobalResources.Texts_30p, _lasersAvailables.ToString(), new  Vector2(_levelNameOrigin.X +152, _levelNameOrigin.Y + 102), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, _lasersAvailables.ToString(), new  Vector2(_levelNameOrigin.X +150, _levelNameOrigin.Y + 100), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            // Arcade, Multiplayer and Training show the time left as GameData.MaxTime minus
            // _consumedTime, Panic shows the time used, and any other mode leaves the value blank;
            // the "####.##" pattern shows at most two decimals and prints zero as an empty string.
            if (_gameMode == (int)GameData.GameMode.Arcade || _gameMode == (int)GameData.GameMode.Multiplayer || _gameMode == (int)GameData.GameMode.Training)
            {
                _spriteBatch.DrawString(GlobalResources.Texts_30p, (GameData.MaxTime - _consumedTime ).ToString("####.##"), new  Vector2(_levelNameOrigin.X +152, _levelNameOrigin.Y + 152), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                _spriteBatch.DrawString(GlobalResources.Texts_30p, (GameData.MaxTime - _consumedTime).ToString("####.##"), new  Vector2(_levelNameOrigin.X +150, _levelNameOrigin.Y + 150), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            }
            else
            {
                if (_gameMode == (int)GameData.GameMode.Panic)
                {
                    _spriteBatch.DrawString(GlobalResources.Texts_30p, _consumedTime.ToString("####.##"), new Vector2(_levelNameOrigin.X + 152, _levelNameOrigin.Y + 152), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                    _spriteBatch.DrawString(GlobalResources.Texts_30p, _consumedTime.ToString("####.##"), new Vector2(_levelNameOrigin.X + 150, _levelNameOrigin.Y + 150), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));                  
                }
            }

            _spriteBatch.DrawString(GlobalResources.Texts_30p,  _deads.ToString(), new Vector2(_levelNameOrigin.X+ 152 , _levelNameOrigin.Y + 202), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, _score.ToString("####.##"), new Vector2(_levelNameOrigin.X + 152, _levelNameOrigin.Y + 302), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
           
            _spriteBatch.DrawString(GlobalResources.Texts_30p,  _deads.ToString(), new Vector2(_levelNameOrigin.X+ 150 , _levelNameOrigin.Y + 200), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, _score.ToString("####.##"), new Vector2(_levelNameOrigin.X + 150, _levelNameOrigin.Y + 300), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            
            _spriteBatch.End();
        }

        public void DrawMark(GameTime gameTime)
        {
            _spriteBatch.Begin();
            // Shows the running total without the "####.##" format at a fixed spot shifted right
            // by the player offset, again with a 2-pixel shadow.
            _spriteBatch.DrawString(GlobalResources.Texts_30p, _score.ToString(), new Vector2(122 + _desplazamiento, 56), new Color(70, 70, 70, 255));
            _spriteBatch.DrawString(GlobalResources.Texts_30p, _score.ToString(), new Vector2(120 + _desplazamiento, 54), Color.White);
            _spriteBatch.End();
          }
    }
}
