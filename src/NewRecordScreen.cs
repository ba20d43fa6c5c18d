/*
 * Shows "<gamertag> <new record text>" for 3 seconds in one player's half. The text is centred on
 * the quarter-width point, dropped 180 pixels below mid-height and shifted right by
 * desplazamiento. On a 1280×720 viewport with text 400×30, the position is (320−200, 360−15+180) =
 * (120, 525), or (750, 525) with an offset of 630.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace LaserBreaker
{
    class NewRecordScreen
    {
        SpriteBatch _sbatch;
        Game _game;
        public bool _ImFinished = false;
        double _elapsed = 0;


        string _recordText;

        Vector2 _centerPlayer1;
        Vector2 _centerString;
        Vector2 _centerToWrite;

        GamerProfile _profile;

        public NewRecordScreen(Game game, string gamertag,GamerProfile profile, int desplazamiento)
        {
            _game = game;

            _profile = profile;
            
            _sbatch = new SpriteBatch(game.GraphicsDevice);

            _recordText = gamertag + " " + IngameTexts.HasANewRecord;

            _centerPlayer1.X = ((game.GraphicsDevice.Viewport.Width) / 4);
            _centerPlayer1.Y = ((game.GraphicsDevice.Viewport.Height) / 2);

            _centerString = GlobalResources.Texts_15p.MeasureString(_recordText) / 2;

            _centerToWrite = _centerPlayer1 - _centerString;

            _centerToWrite.Y += 180;
            _centerToWrite.X += desplazamiento;
        }

        public void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            // The strict comparison means the flag rises on the first update after 3000 ms have
            // passed.
            if (_elapsed > 3000)
                _ImFinished = true;
        }

        public void Draw(GameTime gameTime)
        {
            _sbatch.Begin();
            _sbatch.DrawString(GlobalResources.Texts_15p, _recordText, _centerToWrite, Color.White);
            _sbatch.End();
        }


    }
}
