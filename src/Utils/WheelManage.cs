using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace LaserBreaker.Utils
{
    /// <summary>
    /// Holds the player's wheels as lives. Index 0 is the wheel in play, and the rest are reserves
    /// shown only as a count.
    /// </summary>
    class WheelManage
    {
        #region attributes
        public List<Wheel> _wheelList = new List<Wheel>(); //array de wheels
        ExplosionManage _explosionManager; //referencia a la instancia de Explotion Manage
        Game _game; //referencia al game
        SpriteBatch _sbatch; //referenccia a del sprite batch

        private Texture2D _miniWheel; //textura de la miniatura wheel

        private int _desplazamiento; //desplazamiento a la derecha o izquierda mientras es jugador 1 o 2
        #endregion attributes

        /// <summary>
        /// Constructor de la clase, llenar el array de ruedas
        /// </summary>
        /// <param name="game"> referencia al juego </param>
        public WheelManage(Game game, ExplosionManage explosionManager, SpriteBatch sbatch, int desplazamiento)
        {
            _desplazamiento = desplazamiento; //desplazameinto a la derecha o izquierda
            _wheelList = new List<Wheel>(); //array de ruedas
            _explosionManager = explosionManager; //instancia de explosion manager - referencia
            _game = game; //instancia del game - referencia
            _sbatch = sbatch; //insancia de sprite batch - referencia

            _miniWheel = GameData.GlobalContentManager.Load<Texture2D>("Miniatures/naveicon"); //icono de nave

            // Replaces the empty list created above, so the wheels come only from FillArrays.
            _wheelList = FillArrays.fillWheelArray(game, desplazamiento); //llenar el array de ruedas con desplazamiento hacia izq o derecha
        }


        /// <summary>
        /// remover rueda
        /// </summary>
        public void RemoveWheel()
        {
            // Needs at least one wheel, or the indexer throws. The wheel is hidden and deactivated
            // before removal so any reference from GetActiveWheel sees it as gone.
            _wheelList[0]._visible = false;
            _wheelList[0]._active = false;

            _wheelList.RemoveAt(0);
        }


        /// <summary>
        /// activar una nueva rueda
        /// </summary>
        public void ActivateNewWheel()
        {
            // The count check guards against removing the last wheel. The next wheel stays hidden
            // until the explosion manager allows another life.
            if (_explosionManager.CanIUseAnotherLife() && _wheelList.Count > 0)
            {
                _wheelList[0]._visible = true;
                _wheelList[0]._active = true;
            }
        }


        /// <summary>
        /// determinar si contiene un punto
        /// </summary>
        /// <param name="point">pnto</param>
        /// <returns></returns>
        public bool ContainsPoint(Point point)
        {
            // There is no count check here, so calling this with an empty list throws.
            if (_wheelList[0]._area.Contains(point)) return true;
            return false;
        }


        /// <summary>
        /// obtener la posicion de la rueda en turno
        /// </summary> 
        public Vector2 GetPosition()
        {
            if (_wheelList.Count > 0)
            {
                return new Vector2(_wheelList[0]._area.X, _wheelList[0]._area.Y);
            }
            else return Vector2.Zero;
        }


        /// <summary>
        /// obtener rotacion
        /// </summary>
        public float GetRotation()
        {
            if (_wheelList.Count > 0)
            {
                return _wheelList[0]._rotation;
            }
            else return 0;
        }


        /// <summary>
        /// determinar si existe al menos una rueda activa
        /// </summary>
        public bool IsAWheelActive()
        {
            if (_wheelList.Count > 0)
            {
                if (_wheelList[0]._active) return true;
                else return false;
            }
            else return false;
        }


        /// <summary>
        /// Obtener la rueda activo
        /// </summary>
        public Wheel GetActiveWheel()
        {
            if (_wheelList.Count > 0)
            {
                return _wheelList[0];
            }
            else return null;
        }


        /// <summary>
        /// obtener si es que el juego ha terminado
        /// </summary>
        public bool IsGameOver()
        {
            // An empty list alone is not game over. It also waits for the condition that
            // ActivateNewWheel uses.
            if (_wheelList.Count == 0 && _explosionManager.CanIUseAnotherLife())
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// actualizar
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (_wheelList.Count > 0) _wheelList[0].Update(gameTime);

        }


        /// <summary>
        /// Dibujar
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            if (_wheelList.Count > 0)
            {
                _wheelList[0].Draw(gameTime);
                // This assumes the caller has already begun the sprite batch. The count excludes
                // the wheel in play, so 3 wheels show "x 2".
                _sbatch.Draw(_miniWheel, new Rectangle(_desplazamiento + 450, 639, 28, 28), Color.White);
                // The gray copy is offset 2 px right and down and drawn first, so the white text
                // that follows sits on it as a shadow.
                _sbatch.DrawString(GlobalResources.Texts_15p,
                    "x "+ (_wheelList.Count-1).ToString(),
                    new Vector2(_desplazamiento + 452 + _miniWheel.Height + 4, 644),
                    new Color(70, 70, 70, 255));
                _sbatch.DrawString(GlobalResources.Texts_15p,
                    "x " + (_wheelList.Count - 1).ToString(),
                    new Vector2(_desplazamiento + 450 + _miniWheel.Height + 4, 642),
                    Color.White);
            }
        }


        /// <summary>
        /// dibujar sombra
        /// </summary>
        public void DrawShadow(GameTime gameTime)
        {
            if (_wheelList.Count > 0)
            {
                _wheelList[0].DrawShadow(gameTime);
            }
        }

        public int GetCount()
        {
            return _wheelList.Count;
        }
    }
}
