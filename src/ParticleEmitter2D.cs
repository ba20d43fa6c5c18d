using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LaserBreaker
{
    /// <summary>
    /// Trail emitter for a laser. It spawns at most one pooled particle per Update at the current
    /// position, and it also owns the explosion emitters made by CreateExplosion, updating and
    /// drawing them itself.
    /// </summary>
    public class ParticleEmitter2D : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Texture2D texture;

        public Particle2DExplosion[] particles;

        public Vector2 position;
        public Vector2 _relativePosition;

        public Vector2 speed_laser;
        public int particleCount;

        public Color particleColor;

        //Coordenadas mínimas y máximas del área de alcance.
        public Vector2 _minpos;
        public Vector2 _maxpos;

        Game _game;

        //Indican el número de rebotes del laser contra la pared. Entre otras cosas, nos indican el declive generado.
        public Int32 _amountBounds;

        //Indica el número de rebotes contra las paredes que recibe el laser con este efecto particle.
        public Int32 _amountWallBounds;

        private bool _active;
        public bool _hasBeenDeactivated;
        public bool _nextBoundWillKillMe;
        private Double _activeTime;
        /// <summary>
        /// Milliseconds left of the 10-second active span. It is recomputed only while active.
        /// </summary>
        private Double _timeToGo = 10000;

        public Color _laserColor;
        private List<ParticleEmitter2DExplosion> _explosion = new List<ParticleEmitter2DExplosion>();

        public ParticleEmitter2D(Game game, int particleCount, Int32 desplazamiento)
            : base(game)
        {

            this.position = Vector2.Zero;
            this.particleCount = particleCount;

            spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);

            // Only the x range shifts with desplazamiento. For example, 640 gives x 740..1190 and
            // y 100..620.
            _minpos = new Vector2(100 + desplazamiento, 100);
            _maxpos = new Vector2(550 + desplazamiento, 620);
            _game = game;

            texture = GameData.GlobalContentManager.Load<Texture2D>("Textures/particle");

            LoadParticles();
        }


        //Aquí llegan las coordenadas de origen, es decir, la posición actual del láser y el color de la partícula que se usará.
        public void Activate(Vector2 origin, Color particleC, Vector2 speed)
        {
            this.position = origin;
            this._relativePosition = origin;
            // Offset by 41 on both axes from the origin, and set only here.
            this._relativePosition.X += 41;
            this._relativePosition.Y += 41;

            this.particleColor = particleC;

            //El color del láser será el que entra por parámetros, no obstante en están posiciones y tras la activación aún está el láser de color blanco.
            this._laserColor = particleC;

            //Velocidad del láser en ese punto.
            this.speed_laser = speed;

            //Inicializamos el número de rebotes a 0.
            _amountBounds = 0;
            //Cuando se le llama, siempre será con el fin de activarlo.
            _active = true;
        }

        public void CreateExplosion()
        {
            // Two 50-particle bursts: a white one at the exact position and a laser-coloured one
            // at the position truncated to whole pixels.
            _explosion.Add(new ParticleEmitter2DExplosion(base.Game, 50));
            _explosion[_explosion.Count - 1].Activate(position, Color.White);
            _explosion.Add(new ParticleEmitter2DExplosion(base.Game, 50));
            _explosion[_explosion.Count - 1].Activate(new Vector2((Int32)position.X, (Int32)position.Y), _laserColor);
        }

        //Desactiva las partículas.
        public void Deactivate()
        {

            _active = false;
        }

        public bool ViewState()
        {
            return _active;
        }

        public void LoadParticles()
        {
            particles = new Particle2DExplosion[particleCount];

            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle2DExplosion(0);
                particles[i].Texture = texture;
                // Trail particles are a fixed 24x24, and their _speed is never set here, so they
                // stay where they spawn and only shrink and fade.
                particles[i].width = 24;
                particles[i].height = 24;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (_active == true)
            {                  
                // For example, 2500 ms of active time leaves _timeToGo at 7500.
                _activeTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                _timeToGo = 10000 - _activeTime;                        
            }

            //Update particles
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].Active)
                {
                    particles[i].Update(gameTime);
                }
            }

            // While explosions remain, this branch keeps spawning trail particles even after
            // Deactivate.
            if (_active == true || _explosion.Count > 0)
            {
                // After 10 s active, the flag is raised and the timer restarts. The early return
                // skips spawning and explosion updates for this frame.
                if (_activeTime >= 10000)
                {
                    _nextBoundWillKillMe = true;
                    _activeTime = 0;
                    return;
                }

                // Reuse the first free slot. If all particleCount particles are alive, nothing
                // spawns this frame.
                Particle2DExplosion p = null;

                //Make a new particle
                for (int i = 0; i < particles.Length; i++)
                {
                    if (!particles[i].Active)
                    {
                        p = particles[i];
                        break;
                    }
                }

                if (p != null)
                {
                    p.Active = true;
                    p.position = position;
                    p.scale = 1f;
                    p.color = particleColor;
                }

                for (Int32 i = 0; i < _explosion.Count; ++i)
                {
                    if (_explosion[i]._active == true)
                    {
                        _explosion[i].Update(gameTime);
                    }
                    else
                    {
                        // Stepping i back keeps the element that shifts into slot i from being
                        // skipped.
                        _explosion.RemoveAt(i--);
                    }
                }
            }
            else
            {
                //Check to see if any particles are on or off
                for (int i = 0; i < particles.Length; i++)
                {
                    // Returning while any trail particle is still fading means _hasBeenDeactivated
                    // is set only after the last one ends.
                    if (particles[i].Active)
                    {
                        return;
                    }
                }

                //All particles are off, so mark the component as deactivated
                _hasBeenDeactivated = true;
                _explosion.Clear();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Additive blending makes overlapping particles brighten each other.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            //Draw particles
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].Active)
                {
                    particles[i].Draw(spriteBatch);
                }
            }

            for (int i = 0; i < _explosion.Count; ++i)
            {
                _explosion[i].Draw(gameTime);
            }

            spriteBatch.End();
        }
    }
}
