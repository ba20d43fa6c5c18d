using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace LaserBreaker
{
    // The particle emitter class
    // Emits and controlls 2D particles
    public class ParticleEmitter2DExplosion : DrawableGameComponent
    {
        #region Variables

        // The sprite batch to draw the particles with
        SpriteBatch spriteBatch;

        // The texture for the particles
        Texture2D texture;

        // The array of particles for this emitter
        public Particle2DExplosion[] particles;

        // The origin of the emitter
        public Vector2 position;

        // How many particles to draw
        public int particleCount;

        // the particles color
        public Color particleColor;

        //posicion del laser
        public Vector2 speed_laser;

        //importante para que no se me borre
        Game _game;

        // Random
        Random r = new Random(DateTime.Now.Millisecond);

        #endregion/

        /// <summary>
        /// Update and Draw do nothing until Activate runs, and particles stays null until then.
        /// </summary>
        public bool _active;
        public bool _hasBeenDeactivated;
        /// <summary>
        /// Once set, this stays true, since nothing in this class clears it.
        /// </summary>
        public bool _IHaveBeenActived;
        #region ParticleEmitter2D() - Constructor

        // Creates a new particle emitter
        // Params:
        //      Game game - the game class
        //      int particleCount - how many particles
        public ParticleEmitter2DExplosion(Game game, int particleCount)
            : base(game)
        {
            position  = Vector2.Zero;

            this.particleCount = particleCount;

            // Create the sprite batch
            this.spriteBatch = new SpriteBatch(this.Game.GraphicsDevice);
            _game = game;

            
            texture = GameData.GlobalContentManager.Load<Texture2D>("Textures/particle");
        }

        #endregion


        #region Activate() - Function to activate the particle emitter

        public void Activate(Vector2 origin, Color particleC)
        {
            position = origin;
            particleColor = particleC;
            _active = true;
            _IHaveBeenActived = true;
            // Every Activate rebuilds the whole array. Position and colour must be assigned first
            // because each particle copies them.
            LoadParticles();
        }

        #endregion
        #region LoadParticles() - Loads the particles

        // Loads the new particles
        public void LoadParticles()
        {
            particles = new Particle2DExplosion[particleCount];

            for (int i = 0; i < particles.Length; i++)
            {
                // Make a new particle with the right start
                particles[i] = new Particle2DExplosion(0f);

                // Assign all the variables
                particles[i].Texture = texture;
                // Random.Next excludes the upper bound, so sizes are 22 to 27 pixels.
                particles[i].width = r.Next(22, 28);
                particles[i].height = r.Next(22, 28);
                particles[i].color = particleColor;
                particles[i].position = position;
                particles[i].scale = 1;
                // Next(-7, 7) yields -7..6, scaled by a value in [0, 1). Each axis speed therefore
                // lies between -7 and 6 pixels per update, and zero is possible.
                particles[i]._speed.X = (float)(r.NextDouble() * r.Next(-7, 7));
                particles[i]._speed.Y = (float)(r.NextDouble() * r.Next(-7, 7));
              
                particles[i].Active = true;
            }
        }

        #endregion

        #region Update() - Updates the particles
        public override void Update(GameTime gameTime)
        {
            if (_active)
            {        
            // Go through the particles
            int inactiveParticles = 0;
            for (int i = 0; i < particles.Length; i++)
            {
                // Make sure the particle is active
                if (particles[i].Active)
                {
                    // Update the particle
                    particles[i].Update(gameTime);
                }
                else
                {
                    inactiveParticles++;   
                
                }
            }

            // The emitter switches itself off once every particle has faded, about one second
            // after Activate. ParticleEmitter2D removes inactive emitters from its list.
            if (inactiveParticles == particles.Length)
            {
                _active = false;
            }
          }
        }
        #endregion

        

        #region Draw() - Draws the particles

        public override void Draw(GameTime gameTime)
        {
            if (_active)
            {
            // Start the spritebatch
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            // Go through the array of particles
            for (int i = 0; i < particles.Length; i++)
            {
                // Make sure the particle is active
                if (particles[i].Active)
                {
                    // Draw the particle
                    particles[i].Draw(spriteBatch);
                }
            }

            // End the spritebatch
            spriteBatch.End();
            }
        }

        #endregion
    }
}
