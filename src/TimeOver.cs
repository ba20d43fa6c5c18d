/*
 * Shows a fixed "Time Over" caption with a drop shadow and sets _AnimationFinished once 2 seconds
 * of updates have passed. Draw keeps drawing whether or not that flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace LaserBreaker
{
    class TimeOver
    {
        #region Members
        Vector2 _centerPlayer1;
        Vector2 _levelNameOrigin;
        Vector2 _centerLevelName;
        string _levelName;

        SpriteBatch _spriteBatch;

        double elapsed;
        #endregion
        public bool _AnimationFinished;
        public TimeOver(GraphicsDevice graphics, ContentManager content, int desplazamiento)
        {
            _spriteBatch = new SpriteBatch(graphics);
            _levelName = "Time Over";

            // The anchor is a quarter across and halfway down the viewport, (320, 360) at
            // 1280x720. Subtracting half the measured caption size centres the caption there, and
            // desplazamiento then shifts it horizontally.
            _centerPlayer1.X = graphics.Viewport.Width / 4;
            _centerPlayer1.Y = graphics.Viewport.Height / 2;

            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2;

            _levelNameOrigin = _centerPlayer1 - _centerLevelName;

            _levelNameOrigin.X += desplazamiento;
        }

        public void Update(GameTime gameTime)
        {
            elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // elapsed is never reset, so once set the flag stays true.
            if (elapsed > 2000)
            {
                _AnimationFinished = true;
            }
        }

        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, new Vector2(_levelNameOrigin.X + 2, _levelNameOrigin.Y + 2), new Color(70, 70, 70, 255));
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, _levelNameOrigin, Color.White);
            _spriteBatch.End();
        }
    }
}
