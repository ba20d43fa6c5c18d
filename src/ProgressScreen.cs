/*
 * Shows a progress screen over a dimmed background and looping logo animation, filling a
 * percentage bar once the caption has faded in. The owner sets _lastLevel and calls SetLevel to
 * fix the target percentage at twice that level. Update then advances the bar one percent every
 * five updates once alpha reaches 255, waits 240 more updates at the target, and finally asks for
 * a new main menu and raises _ImFinished. In trial mode the screen reports itself finished as soon
 * as it is built.
 */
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
    class ProgressScreen
    {
        #region atributos
        /// <summary>
        /// Must be assigned before SetLevel, which reads it once to fix the bar's target.
        /// </summary>
        public int _lastLevel;
        List<Texture2D> _agesImages = new List<Texture2D>();

        #region incremento y decremento de alpha value
        int mAlphaValueForBack = 1;
        int mFadeIncrementForBack = 3;
        double mFadeDelayForBack = .035;
        #endregion alpha value incremente & decrement

        private SpriteBatch _sbatch;     //variable para guardar el sprite batch
        public bool _ImFinished; //banderas para ver si termino el proceso
        private Texture2D _AButton;      //boton a
        private double _elapsed;          //contador de cuadros una vez llena la barra
        private Game _game;              //instancia del main game
        List<Texture2D> _anim = new List<Texture2D>();
        Texture2D _bpixel;
        Texture2D _background;

        Texture2D _barBorder;
        Texture2D _filler;
        /// <summary>
        /// _maxPCTJ is the target percentage and _actPCTJ the value currently shown. Each percent
        /// in _actPCTJ draws one filler segment.
        /// </summary>
        int _maxPCTJ;
        int _actPCTJ;
        public bool _SettedLevel;
        /// <summary>
        /// Cycles 0 to 4 during Update so the percentage only moves on every fifth update after the
        /// fade.
        /// </summary>
        int _Contador;
        #endregion atributos

        string _caption;
        bool _printable;

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"></param>
        public ProgressScreen(Game game, List<Texture2D> anim, Texture2D bpixel, string background, int gameMode)
        {
            // _printable decides, through AlfaValueReset, whether the screen runs or is skipped at
            // once.
            if (Guide.IsTrialMode)
            {
                _printable = false;
            }
            else
            {
                _printable = true;
            }


            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _AButton = GameData.GlobalContentManager.Load<Texture2D>("Textures/Buttons/button_a");

            _barBorder = GameData.GlobalContentManager.Load<Texture2D>("Textures/pbarbck");
            _filler = GameData.GlobalContentManager.Load<Texture2D>("Textures/filler");


            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _game = game;
            _anim = anim;
            _bpixel = bpixel;
            _background = GameData.GlobalContentManager.Load<Texture2D>(background);

            // Panic mode gets its own caption; every other gameMode value falls to the arcade
            // caption.
            if (gameMode == (int)GameData.GameMode.Panic)
            {
                _caption = "PANIC MODE PROGRESS";
            }
            else
            {
                _caption = "ARCADE MODE PROGRESS";
            }

            AlfaValueReset();
        }

        /// <summary>
        /// reinicia los valores del alfa
        /// </summary>
        private void AlfaValueReset()
        {
            mAlphaValueForBack = 1;
            mFadeIncrementForBack = 3;
            mFadeDelayForBack = .035;

            // When not printable, _ImFinished is true from construction, so the owner can drop the
            // screen before any progress is drawn.
            if (_printable)
            {
                _ImFinished = false;
            }
            else
            {
                _ImFinished = true;
            }
        }

        #endregion constructor

        public void SetLevel()
        {
            // For example, _lastLevel 30 gives a target of 60%. If SetLevel is never called, the
            // target stays 0, equals the current value at once, and the 240-update wait starts as
            // soon as alpha reaches 255.
            _maxPCTJ = _lastLevel * 2;
            _actPCTJ = 0;
            _SettedLevel = true;
        }


        #region update
        /// <summary>
        /// actualizar el fade
        /// </summary>
        public void Update(GameTime gameTime)
        {

            //decrement the fade counter
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;


            // The frame index lives in GameData and is shared with the main menu. After the last
            // frame it jumps back to 80 rather than 0, so only frames from 80 on repeat.
            if (GameData.MainMenuIndexAnim < _anim.Count - 1)
                GameData.MainMenuIndexAnim++;
            else GameData.MainMenuIndexAnim = 80;
            
            //if the delay has cleared, do the alpha increment
            if (mFadeDelayForBack <= 0)
            {
                mFadeDelayForBack = .005;
                mAlphaValueForBack += mFadeIncrementForBack;
            }

            //cada que se termina un fade
            if (mAlphaValueForBack >= 255)
            {
                //contador para avanzar el porcentaje
                if (_Contador < 4)
                {
                    // The counter goes 0→1→2→3→4, then 4 resets to 0, so it equals 4 once in every
                    // five updates.
                    _Contador++;
                }
                else
                {
                    _Contador = 0;
                }
                
                // With a target of 60%, the bar takes 60 × 5 = 300 updates to fill after the fade
                // completes.
                if (_actPCTJ < _maxPCTJ && _Contador == 4)
                {
                    _actPCTJ++;
                }

                // _elapsed counts updates spent at the target, not time; 240 of them is about four
                // seconds at 60 frames per second.
                if (_actPCTJ == _maxPCTJ)
                {
                    _elapsed++;
                }
                
                //esperar antes de terminar
                if (_elapsed >= 240)
                {
                    //Actualizar la vuelta al menu princiapl y declarar que ha terminado
                    GameData.BuildNewMainMenu = true;
                    // BuildNewMainMenu is set first so the menu is rebuilt when this screen is
                    // left.
                    _ImFinished = true;
                }
            }
        }
        #endregion update

        #region draw
        public void Draw(GameTime gameTime)
        {
            _sbatch.Begin();
            _sbatch.Draw(_background, Vector2.Zero, Color.White);
            _sbatch.Draw(_anim[GameData.MainMenuIndexAnim],
                new Vector2(632, 76),
                Color.White); //logo completo
            // A full-screen rectangle of _bpixel tinted black at 30% opacity darkens the
            // background and logo beneath the caption and bar.
            _sbatch.Draw(_bpixel, new Rectangle(0, 0, GameSettings.Width, GameSettings.Height), new Color(0f, 0f, 0f, .3f));
            _sbatch.DrawString(GlobalResources.Texts_40p, _caption,
                new Vector2(_sbatch.GraphicsDevice.Viewport.Width / 2 - GlobalResources.Texts_40p.MeasureString(_caption).X / 2, 100),
                new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            // Segment i is placed 5 pixels further right than segment i − 1, starting at the bar
            // border's left edge. So 60% spans 300 pixels of segments.
            for (int i = 0; i < _actPCTJ; i++)
            {
                _sbatch.Draw(_filler,
                    new Vector2(_sbatch.GraphicsDevice.Viewport.Width / 2 - _barBorder.Width / 2 + (i * 5), 500),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            }
            // The border is drawn after the fillers, so it overlays them.
            _sbatch.Draw(_barBorder, 
                new Vector2(_sbatch.GraphicsDevice.Viewport.Width / 2 - _barBorder.Width / 2, 500),
                new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            // PadLeft keeps at least two digits, so 7 shows as "07%" while 100 stays "100%". The
            // label is centered using its own measured width.
            _sbatch.DrawString(GlobalResources.Texts_30p, _actPCTJ.ToString().PadLeft(2, '0') + "%",
                new Vector2(_sbatch.GraphicsDevice.Viewport.Width / 2 - GlobalResources.Texts_30p.MeasureString(_actPCTJ.ToString().PadLeft(2, '0') + "%").X / 2, 450),
                new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            _sbatch.End(); //terminar de dibujar
        }
        #endregion draw
    }
}
