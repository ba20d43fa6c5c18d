/*
 * Runs a two-player match by wrapping a single LevelManager built in Multiplayer mode. Update and
 * Draw are forwarded to it until it reports the game finished. Then GameData flags are set to
 * return to the main menu and restart its music.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using LaserBreaker.Utils;

namespace LaserBreaker.GameModes
{
    class MultiPlayerMode
    {
        #region Fields
        public List<LevelManager> _levelManager = new List<LevelManager>();

        #endregion

        #region Constructors
        public MultiPlayerMode(Game game, List<GamerProfile> profile, List<SignedInGamer> gamer, List<Texture2D> anim, string asset)
        {
            // Applied before the LevelManager is built, so Lives, LivesP2 and LaserSpeed already
            // hold the chosen difficulty's values.
            GameData.SetDifficulty(GameData.Difficulty);

            _levelManager.Add(new LevelManager(game, 2, (int)GameData.GameMode.Multiplayer));

            // Disable Pause Showing
            GameData.PauseEnabled = false;
        }
        #endregion


        public void Update(GameTime gameTime)
        {
            // Once finished, the manager is no longer updated, and these flags are written again
            // on every call until this mode is replaced.
            if (_levelManager[0].GameFinished())
            {
                GameData.AmIPlayingMulti = false;
                GameData.AmIPlaying = false;
                GameData.BuildNewMainMenu = true;
                GameData.RestarMusicInMenu = true;
            }
            else
            {
                _levelManager[0].Update(gameTime);

            }
        }

        public void Draw(GameTime gameTime)
        {
            if (!_levelManager[0].GameFinished())
            {

                _levelManager[0].Draw(gameTime);
            }
        }
    }
}
