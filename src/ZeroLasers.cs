using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker
{
    /// <summary>
    /// Shows the "Zero Lasers" caption, shadowed, centred in one player's half of the screen;
    /// _AnimationFinished turns true once more than 2000 ms of game time have been counted.
    /// </summary>
    class ZeroLasers
    {
        #region attr
        Vector2 _centerPlayer1; //vector para poner la tabla en la mitad del progress report tomando en cuenta los desplazamientos dependiendo de jugador
        Vector2 _levelNameOrigin; //origen donde comienza la cadena de string
        Vector2 _centerLevelName; //centro del nombre del nivel
        string _levelName; //nombre del nivel en curso
        public bool _AnimationFinished;
        SpriteBatch _spriteBatch; //sprite batch
        #endregion attr

        #region constructor_and_gets
        /// <summary>
        /// Constuctor de la clase
        /// </summary>
        /// <param name="graphics"> graphics </param>
        /// <param name="content"> content </param>
        /// <param name="desplazamiento"> desplazamiento derecha o izquierda dependiendo del jugador </param>
        public ZeroLasers(GraphicsDevice graphics, ContentManager content, int desplazamiento)
        {
            _spriteBatch = new SpriteBatch(graphics);
            _levelName = "Zero Lasers";

            //coordenadas de los textos relacionados del record del jugador
            _centerPlayer1.X = graphics.Viewport.Width / 4; //mitad del progress report para max size = 640
            _centerPlayer1.Y = graphics.Viewport.Height / 2;

            _centerLevelName = GlobalResources.LevelName.MeasureString(_levelName) / 2; //centro del string
            // Half the measured string size is taken off, so the text's centre, not its top-left
            // corner, lands on _centerPlayer1.
            _levelNameOrigin = _centerPlayer1 - _centerLevelName;
            // Only X is shifted; both players share the same vertical centre.
            _levelNameOrigin.X += desplazamiento;
        }

        #endregion constructor_and_gets

        #region update_and_draw

        /// <summary>
        /// Si Elapsed esta por arriba del tiempo la bandera se activa
        /// Tiempo de animacion de 2 segundos
        /// </summary>
        double elapsed = 0;
        public void Update(GameTime gameTime)
        {
            // elapsed is never reset, so once the flag is set it stays set for the life of this
            // object.
            elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (elapsed > 2000)
            {
                _AnimationFinished = true;
            }
        }

        /// <summary>
        /// Dibujar el texto con sombra
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();

            // The shadow is drawn first and 2 px right and down, so the white text drawn next
            // covers all but its edge.
            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName,
                    new Vector2(_levelNameOrigin.X + 2, _levelNameOrigin.Y + 2), new Color(70, 70, 70, 255));

            _spriteBatch.DrawString(GlobalResources.LevelName, _levelName,
                _levelNameOrigin,
                Color.White);
           
            _spriteBatch.End();
        }
        #endregion update_and_draw
    }
}
