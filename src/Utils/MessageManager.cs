/*
 * Shows a single floating message that drifts upward and pulses in transparency. AddMessage
 * replaces any current message, Update moves its position up one pixel per call and advances a
 * shared fade, and Draw writes it with the SpriteBatch passed in. Draw calls neither Begin nor
 * End, so it must run between that batch's Begin and End.
 */
#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace LaserBreaker.Utils
{
    class MessageManager
    {
        private SpriteBatch _sbatch;
        private Game _game;
        int mAlphaValue;
        int mFadeIncrement;
        double mFadeDelay;

        private List<string> MessageList = new List<string>();
        private List<Vector2> MessagePositions = new List<Vector2>();

        public MessageManager(Game game,SpriteBatch sbatch)
        {
            _game = game;
            _sbatch = sbatch;
            mAlphaValue = 1;
            mFadeIncrement = 3;
            mFadeDelay = .035;
        }

        public void AddMessage(string message, Vector2 position)
        {
            // Dropping the first entry before adding keeps at most one message; both lists change
            // together so their indices stay paired.
            if (MessageList.Count > 0)
            {
                MessageList.RemoveAt(0);
                MessagePositions.RemoveAt(0);
            }

            MessageList.Add(message);
            MessagePositions.Add(position);
        }

        public void Update(GameTime gameTime)
        {
           
                // Steps every 0.002 s, reversing at 255 and 0; the fade is not reset when a new
                // message arrives.
                mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;

                if (mFadeDelay <= 0)
                {
                    mFadeDelay = .002;
                    mAlphaValue += mFadeIncrement;
                    if (mAlphaValue >= 255 || mAlphaValue <= 0)
                        mFadeIncrement *= -1;

                }
            for (int i = 0; i < MessagePositions.Count; i++)
            {
                // Indexing a List<Vector2> returns a copy of the struct, so the changed copy is
                // put back in place of the old one.
                Vector2 pos   = MessagePositions [i];
                pos.Y = pos.Y - 1;
                MessagePositions.RemoveAt(i);
                MessagePositions.Insert (i,pos );
            }
            
        }

        public void Draw(GameTime gameTime)
        {

            if (MessageList.Count > 0)
            {
                for (int i = 0; i < MessageList.Count; i++)
                {
                    _sbatch.DrawString(GlobalResources.Texts_15p, MessageList[i], MessagePositions[i],new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));
                }
            }
        }

    }

    
}
