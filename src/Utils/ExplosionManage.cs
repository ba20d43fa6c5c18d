using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace LaserBreaker.Utils
{
    /// <summary>
    /// Owns every running explosion. Each requested explosion is a pair of emitters, one per
    /// colour, and each emitter is dropped once it is inactive.
    /// </summary>
    class ExplosionManage
    {
        #region attributes
        public List<ParticleEmitter2DExplosion> _explosionList = new List<ParticleEmitter2DExplosion>(); //explosiones en curso
        Game _game; //referencia al game
        #endregion attributes

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="game"> referencia al juego </param>
        public ExplosionManage(Game game)
        {
            _game = game;
        }


        /// <summary>
        /// crear una explosion de dos colores en la posicion indicada
        /// </summary>
        public void CreateExplosion(Vector2 position, Color color1, Color color2, int particleCount)
        {
            // Two emitters share the same point and particle count, so the list grows by two per
            // call and the burst mixes both colours.
            _explosionList.Add(new ParticleEmitter2DExplosion(_game, particleCount));
            _explosionList[_explosionList.Count - 1].Activate(position, color1);
            _explosionList.Add(new ParticleEmitter2DExplosion(_game, particleCount));
            _explosionList[_explosionList.Count - 1].Activate(position, color2);
        }


        /// <summary>
        /// determinar si ya no queda ninguna explosion en curso
        /// </summary>
        public bool CanIUseAnotherLife()
        {
            // True only once every emitter has finished and Update has removed it.
            return _explosionList.Count == 0;
        }


        /// <summary>
        /// actualizar y quitar las explosiones que ya terminaron
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Walks backwards so that RemoveAt does not shift entries not yet visited.
            for (Int32 i = _explosionList.Count - 1; i >= 0; --i)
            {
                _explosionList[i].Update(gameTime);

                if (!_explosionList[i]._active)
                {
                    _explosionList.RemoveAt(i);
                }
            }
        }


        /// <summary>
        /// Dibujar
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            for (Int32 i = 0; i < _explosionList.Count; ++i)
            {
                _explosionList[i].Draw(gameTime);
            }
        }
    }
}
