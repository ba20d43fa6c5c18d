/*
 * Runs a single-player session in stages: the instructions screen until it reports finished, then
 * the level manager until the game ends, then a progress screen outside Training mode, and then
 * global flags that return play to the main menu. Update and Draw pick the stage from the same
 * fields, and Draw only shows the progress screen after Update has created it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker.GameModes
{
    internal class SinglePlayerMode
    {
        public Utils.LevelManager _levelManager;
        InstructionsScreens _InstructionsScreen;
        Texture2D _bpixel;
        PauseScreen _pause;
        ProgressScreen _progressScreen;

        Game _game;

        int _gameMode;

        bool _gameFinished;
        List<Texture2D> _anim;
        string _background;
        public SinglePlayerMode(Game game, int gameMode, List<Texture2D> anim,string background)
        {
            // Reapplies the stored difficulty before the level manager is built.
            GameData.SetDifficulty(GameData.Difficulty);
            _InstructionsScreen = new InstructionsScreens(game);
            _levelManager = new Utils.LevelManager(game, 1, gameMode);
            _bpixel = game.Content.Load<Texture2D>(@"Textures/bp");
            _pause = new PauseScreen(game,null);

            _game = game;

            _gameMode = gameMode;
            _anim = anim;
            _background = background;
        }

        public void Update(GameTime gameTime)
        {

            // Latches the end of the game. From then on the level manager is no longer updated or
            // drawn, even though it is checked again on every update.
            if (!_gameFinished && _levelManager.GameFinished())
            {
                _gameFinished = true;

            }

            if (_InstructionsScreen._ImFinished)
            {
                if (_gameFinished)
                {

                    if (_gameMode != (int)GameData.GameMode.Training)

                    {
                        // Built on the first update after the game ends, then reused on later
                        // frames.
                        if (_progressScreen == null)
                        {
                            _progressScreen = new ProgressScreen(_game, _anim, _bpixel, _background, _gameMode);
                        }

                        if (!_progressScreen._ImFinished)
                        {
                            // The last level is filled in only while it is still 0. Current level
                            // 12 gives 11, the level before the current one, while at level 50 the
                            // current level itself is kept.
                            if (_progressScreen._lastLevel == 0)
                            {
                                if (_levelManager.GetActualLevel() != 50)
                                {
                                    _progressScreen._lastLevel = _levelManager.GetActualLevel() - 1;
                                }
                                else
                                {
                                    _progressScreen._lastLevel = _levelManager.GetActualLevel();
                                }

                                _progressScreen.SetLevel();
                            }

                          
                            _progressScreen.Update(gameTime);
                        }
                        else
                        {
                            // These flags are set again on every update that reaches this branch.
                            GameData.AmIPlayingSingle = false;
                            GameData.AmIPlaying = false;
                            GameData.BuildNewMainMenu = true;
                            GameData.RestarMusicInMenu = true;
                        }
                    }
                    else
                    {
                        // Training skips the progress screen and goes back to the menu as soon as
                        // the game ends.
                        GameData.AmIPlayingSingle = false;
                        GameData.AmIPlaying = false;
                        GameData.BuildNewMainMenu = true;
                        GameData.RestarMusicInMenu = true;
                    }
                }
                else
                {
                    _levelManager.Update(gameTime);
                }
            }
            else
            {
                _InstructionsScreen.Update(gameTime);
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (_InstructionsScreen._ImFinished)
            {
                if (!_gameFinished)
                {
                    _levelManager.Draw(gameTime);
                }
                else
                {
                    // In Training the progress screen is never created, so nothing is drawn once
                    // the game has ended.
                    if (_progressScreen != null && !_progressScreen._ImFinished && _gameMode != (int)GameData.GameMode.Training)
                    {
                        _progressScreen.Draw(gameTime);
                    }

                }
            }
            else
            {
                _InstructionsScreen.Draw(gameTime);
            }
         
        }

    }
}
