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
    /// Shows one image fading in to full opacity and back out, then raises _ImFinished once it has
    /// fully faded out.
    /// </summary>
    class StandarScreen
    {
        #region atributos
        private SpriteBatch _sbatch;     //variable para guardar el sprite batch
        private Game _game;              //instancia del main game
        private Texture2D _image;        //imagen a mostrar
        public bool _ImFinished;         //bandera para ver si termino el fade

        #region incremento y decremento de alpha value
        int mAlphaValue = 1;
        int mFadeIncrement = 3;
        double mFadeDelay = .035;
        #endregion alpha value incremente & decrement
        #endregion atributos

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"> referencia al juego </param>
        /// <param name="asset"> imagen a cargar </param>
        public StandarScreen(Game game, string asset)
        {
            _image = game.Content.Load<Texture2D>(asset); //cargar imagen
            _game = game;
            _sbatch = new SpriteBatch(game.GraphicsDevice); //crear sprite batch
        }
        #endregion constructor

        #region update
        /// <summary>
        /// actualizar el fade de entrada y salida
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //decrementar el contador del fade
            mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;

            if (mFadeDelay <= 0)
            {
                // Leftover time past zero is dropped, so alpha moves by 3 about every 35 ms. From
                // 1 it reaches 256 after 85 steps (about 3 s), then falls back.
                mFadeDelay = .035;
                mAlphaValue += mFadeIncrement;

                //al llegar a opacidad total se invierte el fade
                if (mAlphaValue >= 255)
                {
                    // Alpha can overshoot to 256 before the direction flips, which is why Draw
                    // clamps it.
                    mFadeIncrement *= -1;
                }

                //al desaparecer la imagen termina la pantalla
                if (mAlphaValue <= 0)
                {
                    // Update keeps lowering alpha after this, so the caller must stop updating the
                    // screen once the flag is set.
                    _ImFinished = true;
                }
            }
        }
        #endregion update

        #region draw
        public void Draw(GameTime gameTime)
        {
            _game.GraphicsDevice.Clear(Color.White);

            _sbatch.Begin();
            _sbatch.Draw(_image, new Rectangle(0, 0, _image.Width, _image.Height),
                new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
            _sbatch.End();
        }
        #endregion draw
    }
}
