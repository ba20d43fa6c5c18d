/*
 * Builds one playfield from a level file and runs it for one or more players. The constructor
 * reads asset names from the file, picks music from the level number in the path, and creates the
 * players plus one shared Entities.Backgrounds. Each unpaused update advances the background and
 * every player. It also starts the background time once every level-name animation has finished
 * and stops it once every player's blocks are clear. Callers poll the GetStatus methods and use
 * RestartPlayer to swap in a fresh player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.IO;

namespace LaserBreaker
{
    class Level : IDisposable
    {
        #region Miembros
        Block _background;
        Block _front_image;
        Block _marco;
        /// <summary>
        /// Static, so every Level shares the Game passed to whichever instance was constructed
        /// last.
        /// </summary>
        static Game _game;
        Song _music;
        public List<Entities.Player> _player = new List<Entities.Player>();
        public Entities.Backgrounds _back;
        string _filefullpath;

        /// <summary>
        /// Number of players whose level-name animation has finished. It is recounted on each
        /// update only until it equals the player count.
        /// </summary>
        int animationsFinished;
        /// <summary>
        /// Number of players whose blocks are clear, recounted in the same way as
        /// animationsFinished.
        /// </summary>
        int stoppedGames;

        int _gameMode;

        //pause
        PauseScreen _pause;
        #endregion

        public Level(Game game, string filefullpath, int player, int gameMode)
        {
            // The file's first line is skipped, the second names the background asset and the
            // third the frame asset. All three layers are drawn at full 1280x720.
            StreamReader l = new StreamReader(filefullpath);
            _game = game;
            l.ReadLine();
            _background = new Block(game, l.ReadLine(), 0, 0, new Vector2(0, 0), false, 0, new Point(1280, 720), new Point(1280, 720));
            // The front overlay comes from a fixed asset, not from the file.
            _front_image = new Block(game, @"Levels/basealpha", 0, 0, new Vector2(0, 0), false, 0, new Point(1280, 720), new Point(1280, 720));
            _marco = new Block(game, l.ReadLine(), 0, 0, new Vector2(0, 0), false, 0, new Point(1280, 720), new Point(1280, 720));
            l.Close();

            _pause = new PauseScreen(game, null);

            //asignacion de las musiquinas
            if(filefullpath.Contains("_1.") || 
               filefullpath.Contains("_2.") || 
               filefullpath.Contains("_3.") || 
               filefullpath.Contains("_4.") || 
               filefullpath.Contains("_5."))
            {
                // The track is chosen from the level number written in the path as "_N.", with
                // five levels per track. "_1." does not match "_11." because the dot must follow
                // the digit directly. A path that matches none of these leaves _music null.
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/creation");
            }
            else if(filefullpath.Contains("_6.") || 
                    filefullpath.Contains("_7.") || 
                    filefullpath.Contains("_8.") || 
                    filefullpath.Contains("_9.") || 
                    filefullpath.Contains("_10."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/beginning");
            }
            else if(filefullpath.Contains("_11.") || 
                    filefullpath.Contains("_12.") || 
                    filefullpath.Contains("_13.") || 
                    filefullpath.Contains("_14.") || 
                    filefullpath.Contains("_15."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/origin");
            }
            else if(filefullpath.Contains("_16.") || 
                    filefullpath.Contains("_17.") || 
                    filefullpath.Contains("_18.") || 
                    filefullpath.Contains("_19.") || 
                    filefullpath.Contains("_20."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/incoming");
            }
            else if(filefullpath.Contains("_21.") || 
                    filefullpath.Contains("_22.") || 
                    filefullpath.Contains("_23.") || 
                    filefullpath.Contains("_24.") || 
                    filefullpath.Contains("_25."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/odyssey"); 
            }
            else if(filefullpath.Contains("_26.") || 
                    filefullpath.Contains("_27.") || 
                    filefullpath.Contains("_28.") || 
                    filefullpath.Contains("_29.") || 
                    filefullpath.Contains("_30."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/humans");
            }
            else if(filefullpath.Contains("_31.") || 
                    filefullpath.Contains("_32.") || 
                    filefullpath.Contains("_33.") || 
                    filefullpath.Contains("_34.") || 
                    filefullpath.Contains("_35."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/gods");
            }
            else if(filefullpath.Contains("_36.") || 
                    filefullpath.Contains("_37.") || 
                    filefullpath.Contains("_38.") || 
                    filefullpath.Contains("_39.") || 
                    filefullpath.Contains("_40."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/demons");
            }
            else if(filefullpath.Contains("_41.") || 
                    filefullpath.Contains("_42.") || 
                    filefullpath.Contains("_43.") || 
                    filefullpath.Contains("_44.") || 
                    filefullpath.Contains("_45."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/virus");
            }
            else if(filefullpath.Contains("_46.") || 
                    filefullpath.Contains("_47.") || 
                    filefullpath.Contains("_48.") || 
                    filefullpath.Contains("_49.") || 
                    filefullpath.Contains("_50."))
            {
                _music = GameData.GlobalContentManager.Load<Song>(@"Sounds/Music/extintion");
            }          

            _filefullpath = filefullpath;
            _gameMode = gameMode;

            for (int i = 0; i < player; i++)
            {
                // Player numbers passed to Entities.Player are 1-based.
                _player.Add(new Entities.Player(game, filefullpath, i + 1,_gameMode));
            }
               
            _back = new Entities.Backgrounds(_music, _background, _front_image,_marco, _game,gameMode);
        }

        public void Update(GameTime gametime)
        {//if true not update
            // A paused frame only updates the pause screen and skips the whole gameplay block
            // below.
            if (!GameData.isPause)
            {
            if(_gameMode == (int)GameData.GameMode.Multiplayer)
            {
                // Counts players that are game over or have cleared their level. More than one of
                // them raises the global request for a new multiplayer level, which with two
                // players means both.
                int GameOvercount = 0;
             
                for(int i = 0; i < _player.Count;i++)
                {
                    if(_player[i]._isGameOver || _player[i].GetStatusIsClear())
                    { GameOvercount++;}                                    
                }

                if(GameOvercount > 1)
                {
                    GameData.LoadNewLevelForMultiplayer = true;
                }
                else
                {
                    GameOvercount = 0;     
                }
                
            }
            

            #region draftHideWhatWeDontWant
            // In multiplayer the background, music included, is held back until player 2 has been
            // assigned.
            if (GameData.Player2Asigned || _gameMode != (int)GameData.GameMode.Multiplayer)
            {
                _back.Update(gametime);
                if (!_back._MusicEnabled)
                {
                    _back._MusicEnabled = true;
                }
            }
            #endregion

            #region UpdatePlayer

            for (int i = 0; i < _player.Count; i++)
            {
                _player[i].Update(gametime);
            }
            #endregion

            #region lanzar tiempo hasta que acaben las animaciones
            // The timer is switched on in the update after the count reaches the player count, not
            // in the update where it completes.
            if (animationsFinished != _player.Count)
            {
                animationsFinished = 0;
                for (int i = 0; i < _player.Count; i++)
                {
                    if (_player[i]._levelNameAnim._AnimationFinished)
                    {
                        animationsFinished++;
                    }
                }
            }
            else if (animationsFinished == _player.Count && !_back._updateTime)
            {
                _back._updateTime = true;
            }
            #endregion

            #region Pause juegos si han acabado y lanzar el tiempo
            // Same pattern as above: once every player's blocks are clear, the background time is
            // switched off.
            if (stoppedGames != _player.Count)
            {
                stoppedGames = 0;
                for (int i = 0; i < _player.Count; i++)
                {
                    if (_player[i]._blockManager.IsClear(false))
                    {
                        stoppedGames++;
                    }
                }
            }
            else if (stoppedGames == _player.Count)
            {
                _back._updateTime = false;
            }
          }
          #endregion

            else if (GameData.isPause)
            {
                _pause.Update(gametime);
            }
        }

        /// <summary>
        /// Layers are drawn in order: background, each player's stage 1, the border over that, each
        /// player's stage 2 on top, and finally the pause overlay.
        /// </summary>
        public void Draw(GameTime gameTime) {

            _back.Draw(gameTime);

            #region Fase Elementos del los Stages 1 y 3
            for (int i = 0; i < _player.Count; i++)
            {
                _player[i].DrawStage1(gameTime);
            }
            #endregion

            _back.DrawBorder(gameTime);

            #region Pintado de laseres y pelotas y marcos
            for (int i = 0; i < _player.Count; i++)
            {
                _player[i].DrawStage2(gameTime);
            }
            #endregion

            if (GameData.isPause)
            {
                _pause.Draw(gameTime);

            }
            // Called on every draw, whether or not the game is paused.
            CheckPause.SetPauseStatus();
        }

        
        /// <summary>
        /// True once every player's score-screen animation has finished. With no players the counts
        /// are both 0, so it returns true.
        /// </summary>
        public bool GetStatusIsClear() {


            int scoresAnimFinished = 0;

            for (int i = 0; i < _player.Count; i++)
            {
                if (_player[i]._scoreScreen._AnimationFinished)
                {
                    scoresAnimFinished++;
                }
            }

            if (scoresAnimFinished == _player.Count)
            {
              
                return true;
            }


           

            return false;
        }
        /// <summary>
        /// Counts players whose game-over animation has finished. The result only matters in the
        /// modes checked below.
        /// </summary>
        public bool GetStatusGameOver()
        {
            int GameOverAnimFinished = 0;

            for (int i = 0; i < _player.Count; i++)
            {
                if (_player[i]._gameOverScreen._AnimationFinished)
                {
                    GameOverAnimFinished++;
                }
            }            

            // Only Arcade, Panic, Training and Multiplayer can report game over here; every other
            // mode returns false.
            if (_gameMode == (int)GameData.GameMode.Arcade || _gameMode == (int)GameData.GameMode.Panic || _gameMode == (int)GameData.GameMode.Training || _gameMode == (int)GameData.GameMode.Multiplayer)
            {
                if (GameOverAnimFinished == _player.Count)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }           
            
        }
        /// <summary>
        /// Get if the level is has ended because of the life count is zero
        /// </summary>
        /// <returns></returns>
        public int GetStatusZeroLasers()
        {
            // Returns the 1-based number of the first player whose lasers ran out, or 0 if none
            // did. If both of two players ran out, only 1 is reported.
            for (int i = 0; i < _player.Count; i++)
            {
                if (_player[i].GetStatusZeroLasers())
                {
                    return i + 1;
                }
            }

            return 0;
        }

        public int GetStatusTimeOver()
        {
            
            // Same scan as GetStatusZeroLasers, for time over.
            for (int i = 0; i < _player.Count; i++)
            {
                if ( _player[i].GetStatusTimeOver())
                {
                    return i+1;
                }
            }

            return 0;
        }

        /// <summary>
        /// player is 1-based. With waitTime the timer stops and animationsFinished returns to 0, so
        /// the time restarts only after the new player's level-name animation ends. RestartScreen
        /// runs on the old player before it is replaced, and stoppedGames is not reset.
        /// </summary>
        public void RestartPlayer(int player, bool waitTime)
        {
              if(waitTime)
              {
                    _back._updateTime = false;
                    _player[player - 1].RestartScreen();
                    animationsFinished = 0;
              }
              _player[player - 1] = new Entities.Player(_game, _filefullpath, player,_gameMode); 
        }

        #region funciones de IDisposable
        public bool disposed = false;

        /// <summary>
        /// Only drops the reference to the background. The disposed flag turns repeat calls into
        /// no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (_back != null)
                    {
                        _back = null;
                    }
                }

                disposed = true;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
