/*
 * One explosion particle. Each Update moves it by _speed, a per-frame step not scaled by time, and
 * shrinks its scale by the elapsed seconds. The alpha follows the scale, and the particle turns
 * inactive at scale 0 or below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LaserBreaker
{
    public class Particle2DExplosion
    {
        Texture2D texture;

        public Vector2 position;
        public float rotation;

        public float scale;

        public Color color;

        public int width, height;

        public Vector2 origin;

        public int depth;
        public Vector2 _speed;

        bool _active;
        public bool Active
        {
            get { return _active; }
            set { _active = value; }

        }

        public Texture2D Texture
        {
          get { return texture; }
          set 
          {
              texture = value;
              // The origin becomes the texture's centre, using integer halves, so rotation in Draw
              // turns about the middle.
              origin = new Vector2(texture.Width/2,texture.Height/2);
          }
        }

        public Color _color
        {
            get { return color; }
            set { color = value; }
        }

      

        public Particle2DExplosion(float rotationAngle)
        {
            // The origin starts at zero and becomes centred only when Texture is set.
            this.origin = Vector2.Zero;
            this.depth = 1;
        }

        public void Update(GameTime gameTime)
        {
            //Update Scale
            scale -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Alpha is scale × 255, so scale should stay within 0 to 1. A scale of 1 fades to
            // nothing in one second; at 0.5 the alpha is 127.
            color.A = (byte) (scale * 255);
            if (scale <= 0)
            {
                _active = false;
            }
            position += _speed;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
               // The texture is stretched into a width·scale by height·scale rectangle, so the
               // particle shrinks as it fades.
               spriteBatch.Draw(texture,
                    new Rectangle(
                        (int)(position.X ),
                        (int)(position.Y),
                        (int)(width * scale),
                        (int)(height * scale)),
                    new Rectangle(0, 0, texture.Width, texture.Height),
                    color,
                    rotation,
                    origin,
                    SpriteEffects.None,
                    depth);
            
        }

    }
}
