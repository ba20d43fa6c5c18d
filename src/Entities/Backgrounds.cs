/*
 * Draws a level's layered backdrop with an on-screen timer, and keeps the shared timer
 * GameData.elapsedTime and the level song running. Update moves that timer up or down depending on
 * game mode and starts the song on its first call. Draw paints the background, then the front
 * image with the timer over it. DrawBorder paints the frame in its own pass, so the caller can
 * layer it over other content. StopMusic and RestartMusic control the shared MediaPlayer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker.Entities
{
    class Backgrounds
    {

        Song _music;

        Block _background;

        Block _frontImage;

        Block _marco;

        /// <summary>
        /// Set on the first Update and never cleared in this class, so after StopMusic the song
        /// only plays again through RestartMusic.
        /// </summary>
        bool _IsPlayingMusic;//irá controlar se o music está tocando ou parado

        SpriteBatch _spriteBatch;

        int _gameMode;

        /// <summary>
        /// Copied from GameData.UpdateTime once, when the object is built; later changes to
        /// GameData.UpdateTime do not reach this field.
        /// </summary>
        public bool _updateTime = GameData.UpdateTime;

        public bool _MusicEnabled = true;

        Color _ColorToPaintTime = Color.White;
        
        public Backgrounds(Song music, Block background, Block frontImage, Block marco, Game game, int gameMode)
        {
            _music = music;
            _background = background;
            _frontImage = frontImage;
            _marco = marco;
            _spriteBatch = new SpriteBatch(game.GraphicsDevice);
            _gameMode = gameMode;
            // Only Arcade resets the timer to zero here; other modes keep whatever value
            // GameData.elapsedTime already holds.
            if (gameMode == (int)GameData.GameMode.Arcade)
                GameData.elapsedTime = 0;
        }

        public void Update(GameTime gameTime)
        {
            if (_updateTime) //si le he dicho al background que tiene que hacer update del tiempo
            {
                if (_gameMode == (int)GameData.GameMode.Arcade || _gameMode == (int)GameData.GameMode.Multiplayer || _gameMode == (int)GameData.GameMode.Training)
                {
                    GameData.elapsedTime += gameTime.ElapsedGameTime.TotalSeconds;//sumo el tiempo transcurrido
                    // When counting up, the timer turns red once it passes 90 seconds.
                    if (GameData.elapsedTime > 90)
                        _ColorToPaintTime = Color.Red;
                    else
                        _ColorToPaintTime = Color.White;
                }
                if (_gameMode == (int)GameData.GameMode.Panic)
                {
                    // Panic counts the timer down and paints it red below 10 seconds.
                    GameData.elapsedTime -= gameTime.ElapsedGameTime.TotalSeconds;

                    if (GameData.elapsedTime < 10)
                        _ColorToPaintTime = Color.Red;
                    else
                        _ColorToPaintTime = Color.White;
                }
            }

            // Only an upper bound is applied, and it runs even when _updateTime is false.
            if (GameData.elapsedTime >= GameData.MaxTime)
                GameData.elapsedTime = GameData.MaxTime;

            if (!_IsPlayingMusic)
            {
                MediaPlayer.Play(_music);
                _IsPlayingMusic = true;
            }
        }

        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();
            _background.Draw(gameTime);
            _spriteBatch.End();

            _spriteBatch.Begin();
            _frontImage.DrawWithAlfa(gameTime, 1f);
            // The timer is shown with two decimals and left-padded with zeros to six characters,
            // so 5.3 becomes "5.30" and then "005.30". A grey copy offset by 2 pixels is drawn
            // first as a shadow under the coloured one.
            _spriteBatch.DrawString(GlobalResources.Texts, GameData.elapsedTime.ToString("F2").PadLeft(6, '0'), new Vector2(583 , 77 ), new Color(70, 70, 70, 255));
            _spriteBatch.DrawString(GlobalResources.Texts, GameData.elapsedTime.ToString("F2").PadLeft(6, '0'), new Vector2(581, 75), _ColorToPaintTime);
            _spriteBatch.End();
        }

        public void DrawBorder(GameTime gameTime)
        {
            _spriteBatch.Begin();
            _marco.Draw(gameTime);
            _spriteBatch.End();
        }

        public void StopMusic()
        {
            MediaPlayer.Stop();
        }

        public void RestartMusic()
        {
            MediaPlayer.Stop();
            MediaPlayer.Play(_music);
        }
    }
}
