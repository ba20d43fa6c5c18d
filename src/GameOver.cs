/*
 * Shows a centred caption, "Game Over" at first, with a grey drop shadow, and raises
 * _AnimationFinished once its display time runs out. The constructor measures the text to place
 * it. Update adds up elapsed milliseconds and Draw paints the caption. ConvertInWLScreen swaps in
 * another string, centres it again, restarts the timer and selects the shorter timeout, so the
 * owner polls _AnimationFinished after each Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker
{
    class GameOver
    {
        Vector2 _centerPlayer1, _levelNameOrigin, _centerLevelName;
        String _levelName;

        SpriteBatch _spriteBatch;

        double elapsed;
        public bool _AnimationFinished;
        Int32 _gameMode;
        Int32 _desplazamiento;
        public bool _Convertible = true;

        public GameOver(GraphicsDevice graphics, ContentManager content, Int32 desplazamiento, Int32 gameMode)
        {            
            _spriteBatch = new SpriteBatch(graphics);
            _levelName = "Game Over";
            _gameMode = gameMode;
            // The anchor is the middle of the viewport's left half: a 1280x720 viewport gives
            // (320, 360).
            _centerPlayer1.X = graphics.Viewport.Width / 4;
            _centerPlayer1.Y = graphics.Viewport.Height / 2;
            _desplazamiento = desplazamiento;

            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2;
            // Subtracting half the measured size centres the text on the anchor: a 200x40 caption
            // gives origin (220, 340) before the desplazamiento shift.
            _levelNameOrigin = _centerPlayer1 - _centerLevelName;
            _levelNameOrigin.X += desplazamiento;
        }

        public void Update(GameTime gameTime)
        {
            elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            // Music is stopped on every Update, except in multiplayer.
            if (_gameMode != (int)GameData.GameMode.Multiplayer)
            {
                MediaPlayer.Stop();
            }

            // After conversion the caption lasts 2000 ms and the timer is reset. The unconverted
            // caption finishes after 6000 ms and keeps elapsed running, so the flag stays set on
            // later frames.
            if (elapsed > 2000 & !_Convertible)
            {
                elapsed = 0;
                _AnimationFinished = true;
            }
            if (elapsed > 6000 & _Convertible)
            {
                _AnimationFinished = true;
            }
        }

        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();
            // The shadow copy is drawn first, offset 2 px down and right, so the white text covers
            // it.
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, new Vector2(_levelNameOrigin.X + 2, _levelNameOrigin.Y + 2), new Color((byte)70, (byte)70, (byte)70, (byte)255));
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName, _levelNameOrigin, Color.White);
            _spriteBatch.End();
        }
        public void ConvertInWLScreen(String WL)
        {
            _Convertible = false;
            _levelName = WL;
            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2;
            _levelNameOrigin = _centerPlayer1 - _centerLevelName;
            _levelNameOrigin.X += _desplazamiento;
            _AnimationFinished = false;
            elapsed = 0;
        }

    }

}
