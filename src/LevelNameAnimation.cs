/*
 * Shows the level name and a 3, 2, 1, GO!!! countdown centred on one area of the screen. Update
 * advances the clock, picks the countdown text and re-centres it each frame, and Draw paints both
 * strings with a grey shadow offset by 2 pixels. After four seconds both strings are emptied and
 * _AnimationFinished is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LaserBreaker
{
    class LevelNameAnimation
    {

        Vector2 _centerPlayer1;
        Vector2 _levelNameOrigin;
        Vector2 _timeLiteralOrigin;
        Vector2 _centerLevelName;
        Vector2 _centerTimeLiteral;

        string _levelName;
        string _time = "";

        SpriteBatch _spriteBatch;

        double elapsed;

        int _desplazamiento;

        public bool _AnimationFinished;

        public LevelNameAnimation(GraphicsDevice graphics, ContentManager content, string levelname, int desplazamiento)
        {
            _desplazamiento = desplazamiento;
            _spriteBatch = new SpriteBatch(graphics);
            _levelName = levelname;
            // Centre of the left half of the viewport; desplazamiento then shifts both texts
            // horizontally from there.
            _centerPlayer1.X = (graphics.Viewport.Width / 4);
            _centerPlayer1.Y = (graphics.Viewport.Height / 2);
            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2;
            _levelNameOrigin = _centerPlayer1 - _centerLevelName;
            _levelNameOrigin.X += desplazamiento;
            elapsed = 0;
        }

        public void Update(GameTime gameTime)
        {
            elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            if (elapsed > 4)
            {
                _levelName = "";
                _time = "";
                _AnimationFinished = true;
            }
            // The whole seconds of elapsed pick the text: below 1 s shows 3, below 2 s shows 2,
            // below 3 s shows 1, and from 3 s to 4 s shows GO!!!. For example, elapsed 1.5 gives 3
            // - 1 = 2.
            if ((3 - (int)elapsed) < 1 && elapsed < 4)
                _time = "GO!!!";
            else if(elapsed < 4)
                _time = (3 - (int)elapsed).ToString();

            // Measured every frame because each countdown text has a different width; the text is
            // centred 60 pixels below the name's centre.
            _centerTimeLiteral = GlobalResources.LevelName.MeasureString(_time) / 2;
            _timeLiteralOrigin.X = _centerPlayer1.X - _centerTimeLiteral.X + _desplazamiento;
            _timeLiteralOrigin.Y = (_centerPlayer1.Y) - _centerTimeLiteral.Y + 60;
         }

        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, new Vector2(_levelNameOrigin.X + 2, _levelNameOrigin.Y + 2), new Color(70, 70, 70, 255));
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, _levelNameOrigin, Color.White);
            _spriteBatch.DrawString(GlobalResources.LevelName, _time, new Vector2(_timeLiteralOrigin.X + 2, _timeLiteralOrigin.Y + 2), new Color(70, 70, 70, 255));
            _spriteBatch.DrawString(GlobalResources.LevelName, _time, _timeLiteralOrigin, Color.White);
            _spriteBatch.End();
        }
    }
}
