/*
 * Runs one play session across a consecutive range of levels, from GameData.Level up to
 * GameData.LastLevel, with each level stored in LevelArray at the index of its own number. Each
 * Update advances a story or age-unlocked overlay when one is present, applies the mode's rules
 * for a lost life or a timer run-out, and moves on when the current level is cleared. In
 * multiplayer it also rates both players once they are out. InsertNewRecord runs at the end of
 * Update and opens name-entry screens for qualifying scores. The owner then polls GameFinished,
 * which returns true only after those screens close, writes the top-ten tables and saves.
 */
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
using Microsoft.Xna.Framework.Storage;

namespace LaserBreaker.Utils
{
    class LevelManager
    {

        Game _game;                                         //Variable Usada en el LoadNewLevel

        int _currentLevel,                                  //Lebel Actual Para que cargue el nvl en el array
            _player,                                        //indica cuantos players habra
            _AmountsOfLevels = GameData.LevelAmount;        //Cantidad de Niveles
        /// <summary>
        /// Holds the score last read in InsertNewRecord, and that is the value GameFinished writes
        /// to the tables.
        /// </summary>
        public double _score;                               //Scores de los jugadores
        int _nrScreenFinished;                              //Cantidad de nrScreen terminadas
        int _gameMode;                                      //Modo del juego
        HistoryScreen _historyScreen;                       //Slides de la history
        public List<NewRecordScreen> _nrScreen = new List<NewRecordScreen>();   //Lista de nr Screen para que se puedan superponer dependiendo la cant de jugadores
        List<bool> _InsertedScore = new List<bool>();       //Conficion que indica q ya se insertaron los nuevos scores en las playeras
        List<bool> _InsertedNrScreen = new List<bool>();    //Condiciones que indican que se abrio una nrScreen (son parciales)
        AgeUnlockedScreen _unlocked;                        //La del desbloqueo de minis

        /// <summary>
        /// Indexed directly by level number; with 51 slots, the highest level that fits is 50.
        /// </summary>
        Level[] LevelArray = new Level[51];                 //La Array de levels EXTREMADAMENTE IMPORTANTE CUIDAR

        /// <summary>
        /// Sets up the clock for the mode, adds one new-record flag per player, then loads the
        /// starting level from GameData.Level. Training also raises GameData.PlayingTraining;
        /// Arcade, Multiplayer and Training use a counting-up clock, and Panic a counting-down one.
        /// </summary>
        public LevelManager(Game game, int players, int gameMode)
        {

            if (gameMode == (int)GameData.GameMode.Training)
                GameData.PlayingTraining = true;

            _gameMode = gameMode;
            _game = game;

            GameData.Reset();

            if(gameMode == (int)GameData.GameMode.Arcade || gameMode == (int)GameData.GameMode.Multiplayer || gameMode == (int)GameData.GameMode.Training)
                GameData.SetTimeCrecent();

            if (gameMode == (int)GameData.GameMode.Panic)
                GameData.SetTimeDecrecent();


            _player = players;
            _nrScreen.Capacity = 0;

            for (int i = 0; i < players; i++)
            {
                _InsertedNrScreen.Add(false);
            }

            LoadNewLevel(GameData.Level);
        }

        /// <summary>
        /// Carga un level en la posicion indicada de la
        /// array de levels segun el numero q recibe
        /// el mismo es el level actual del juego
        /// </summary>
        void LoadNewLevel(int level)
        {
            _currentLevel = level;

            // For example, level 7 reads Content/Levels/Level_7.txt.
            string levelPath = "Content/Levels/Level_" + _currentLevel.ToString() + ".txt";

            // In Panic, each level after the first adds 5 to elapsedTime; Multiplayer and Training
            // restart the clock at 0 on every level.
            if(_currentLevel != 1 && _gameMode == (int)GameData.GameMode.Panic)
                GameData.elapsedTime += 5;

            if (_gameMode == (int)GameData.GameMode.Multiplayer || _gameMode == (int)GameData.GameMode.Training)
                GameData.elapsedTime = 0;

            // Levels 1, 6, 11 and so on open a five-level block and get a story screen. In Arcade
            // they also build the age-unlocked screen, which is dropped at once if it reports
            // itself finished on creation.
            if (_currentLevel == 1 || _currentLevel % 5 == 1)
            {
                _historyScreen = new HistoryScreen(_game, _currentLevel);
                if (_gameMode == (int)GameData.GameMode.Arcade)
                {
                    _unlocked = new AgeUnlockedScreen(_game, _currentLevel);
                    if (_unlocked._ImFinished)
                        _unlocked = null;
                }
            }

            // Inside a block (for example level 7, since 7 % 5 = 2) the global content is unloaded
            // before the shared resources are loaded again; at a block start it is kept.
            if (_currentLevel != 1 && _currentLevel % 5 != 1)
            {
                GameData.GlobalContentManager.Unload();
            }

            GlobalResources.LoadResources(_game);

            // Clears the previous level's slot and forces a collection before the next level is
            // constructed, so the old level's objects can be reclaimed first.
            LevelArray[_currentLevel - 1] = null;

            GC.Collect();

            LevelArray[_currentLevel] = new Level(_game, levelPath, _player, _gameMode);

        }

        /// <summary>
        /// The order matters here: overlays and life handling run before the level's own Update,
        /// and InsertNewRecord runs last, so GameFinished sees the record screens' state from this
        /// frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // The unlocked overlay is updated alongside the level rather than instead of it, and
            // it is released once it finishes.
            if (_unlocked != null)
            {
                if (!_unlocked._ImFinished)
                {
                    _unlocked.Update(gameTime);
                }
                else
                {
                    _unlocked = null;
                }
            }

             #region ResetLevel if seedBall overpass

             // GameData.ResetLevel is a one-shot request; clearing it first makes the restart
             // below run only once.
             if (GameData.ResetLevel)
             {
          
                 GameData.ResetLevel = false;

                 // In single player, Panic keeps its clock running; other modes restart the clock,
                 // the music and player 1 with a full reset.
                 if (!GameData.AmIPlayingMulti)
                 {

                     if (_gameMode != (int)GameData.GameMode.Panic)
                         GameData.elapsedTime = 0;



                     LevelArray[_currentLevel]
                     ._back.RestartMusic();

                     LevelArray[_currentLevel].RestartPlayer(1, true);
                 }
                 else
                 {

                     // Copies the player number, then overwrites GameData.PlayerWhoHasLostALife
                     // with 99, so each request restarts that player once and without a full
                     // reset.
                     int playerwhohaslostalife = GameData.PlayerWhoHasLostALife;
                     GameData.PlayerWhoHasLostALife = 99;

                     LevelArray[_currentLevel].RestartPlayer(playerwhohaslostalife, false);
                 }
             }

             #endregion

             #region Si se acaban las vidas de alguno

            // GetStatusZeroLasers returns the number of the player who ran out, or 0 when none
            // did. Modes other than Multiplayer and Panic take a shared life and reset the clock
            // and music; Multiplayer charges Lives or LivesP2 to that player; Panic takes a life
            // but keeps the clock.
            if (LevelArray[_currentLevel].GetStatusZeroLasers() != 0)
            {
                 int thePlayerWhoFinished = LevelArray[_currentLevel].GetStatusZeroLasers();

                 if (_gameMode != (int)GameData.GameMode.Multiplayer && _gameMode != (int)GameData.GameMode.Panic)
                 {
                     GameData.Lives--;
                     GameData.elapsedTime = 0;


                     LevelArray[_currentLevel]
                     ._back.RestartMusic();

                     LevelArray[_currentLevel].RestartPlayer(LevelArray[_currentLevel].GetStatusZeroLasers(), true);
                 }
                 else if (_gameMode == (int)GameData.GameMode.Multiplayer)
                 {
                     if (thePlayerWhoFinished == 1)
                     {
                             GameData.Lives--;
                     }
                     else
                     {
                         
                             GameData.LivesP2--;
                     }

                     LevelArray[_currentLevel].RestartPlayer(thePlayerWhoFinished, false);
                 }
                 else if (_gameMode == (int)GameData.GameMode.Panic)
                 {
                     GameData.Lives--;
                     LevelArray[_currentLevel].RestartPlayer(LevelArray[_currentLevel].GetStatusZeroLasers(), true);
                 }
            }
            #endregion

            #region si se acabp el tiempo de cualquiera
            // A timer run-out is handled like the out-of-lasers case, with two differences.
            // Multiplayer also resets the clock and music, and Panic restarts nobody and subtracts
            // 1000 lives at once.
            if (LevelArray[_currentLevel].GetStatusTimeOver() != 0)
            {
                int thePlayerWhoFinished = LevelArray[_currentLevel].GetStatusTimeOver();

                if (_gameMode != (int)GameData.GameMode.Multiplayer && _gameMode != (int)GameData.GameMode.Panic)
                {
                    GameData.Lives--;
                    GameData.elapsedTime = 0;


                    LevelArray[_currentLevel]
                    ._back.RestartMusic();

                    LevelArray[_currentLevel].RestartPlayer(LevelArray[_currentLevel].GetStatusTimeOver(), true);
                }
                else if (_gameMode == (int)GameData.GameMode.Multiplayer)
                {
                    if (thePlayerWhoFinished == 1)
                    {
                        GameData.Lives--;
                    }
                    else
                    {

                        GameData.LivesP2--;
                    }

                    GameData.elapsedTime = 0;


                    LevelArray[_currentLevel]
                    ._back.RestartMusic();

                    LevelArray[_currentLevel].RestartPlayer(thePlayerWhoFinished, false);
                }
                else if (_gameMode == (int)GameData.GameMode.Panic)
                {
                    GameData.Lives -= 1000;
                }
            }
            #endregion

            #region Historia
            // While a story screen is unfinished, the level is not updated at all. On the first
            // frame the screen reports finished, the level updates and the screen is released,
            // which also lets Draw show the level again.
            if (_historyScreen != null)
            {
                if (!_historyScreen._ImFinished)
                {
                    _historyScreen.Update(gameTime);
                }
                else
                {
                   
                    LevelArray[_currentLevel].Update(gameTime);

                    if (_historyScreen != null)
                    {
                        _historyScreen = null;
                    }

                }
            }
            else
            {
                LevelArray[_currentLevel].Update(gameTime);
            }
            #endregion


            // Outside Multiplayer, a cleared level stops its music and loads the next one while it
            // is below GameData.LastLevel; a cleared last level stays in place so GameFinished can
            // detect it.
            if (_gameMode != (int)GameData.GameMode.Multiplayer)
            {
                if (LevelArray[_currentLevel].GetStatusIsClear())
                {
                    LevelArray[_currentLevel]._back.StopMusic();

                    if(GameData.LastLevel > _currentLevel)
                        LoadNewLevel(_currentLevel + 1);
                }
            }
            else
            {

                #region This way we work delay to get the number right
                // While at least one player is still in, a new level loads only when
                // GameData.LoadNewLevelForMultiplayer is set, and that flag is cleared after
                // loading.
                if (!LevelArray[_currentLevel]._player[0]._isGameOver || !LevelArray[_currentLevel]._player[1]._isGameOver)
                {
                    if (GameData.LoadNewLevelForMultiplayer && GameData.LastLevel > _currentLevel)
                    {
                        LoadNewLevel(_currentLevel + 1);
                        GameData.LoadNewLevelForMultiplayer = false;
                    }
                }
                else if (LevelArray[_currentLevel]._player[0]._gameOverScreen._Convertible
                    && LevelArray[_currentLevel]._player[1]._gameOverScreen._Convertible)
                {

                    // Once both players are out and both game-over screens can be converted, the
                    // higher score wins. For example, 1200 against 900 gives player 1 You Win and
                    // player 2 You Lose, and equal scores give Draw to both. This runs on every
                    // frame in that state.
                    double p1scr = LevelArray[_currentLevel]._player[0]._score;
                    double p2scr = LevelArray[_currentLevel]._player[1]._score;

                    if (p1scr > p2scr)
                    {
                        LevelArray[_currentLevel]._player[0]._gameOverScreen.ConvertInWLScreen("You Win");
                        LevelArray[_currentLevel]._player[1]._gameOverScreen.ConvertInWLScreen("You Lose");
                    }
                    else if (p2scr > p1scr)
                    {
                        LevelArray[_currentLevel]._player[0]._gameOverScreen.ConvertInWLScreen("You Lose");
                        LevelArray[_currentLevel]._player[1]._gameOverScreen.ConvertInWLScreen("You Win");
                    }
                    else
                    {
                        LevelArray[_currentLevel]._player[0]._gameOverScreen.ConvertInWLScreen("Draw");
                        LevelArray[_currentLevel]._player[1]._gameOverScreen.ConvertInWLScreen("Draw");
                    }
                }
                #endregion
            }

            InsertNewRecord(gameTime);

        }

        /// <summary>
        /// Shows the story screen while it is unfinished, otherwise the level; the new-record
        /// screens and then the unlocked overlay are drawn on top.
        /// </summary>
        public void Draw(GameTime gameTime)
        {

            if (_historyScreen != null)
            {
                if (!_historyScreen._ImFinished)
                {
                    _historyScreen.Draw(gameTime);
                }
            }
            else
            {
                try
                {
                    LevelArray[_currentLevel].Draw(gameTime);
                }
                catch
                {

                }

            }
            
            
            for (int i = 0; i < _nrScreen.Count; i++)
            {
                if (_nrScreen[i] != null)
                    _nrScreen[i].Draw(gameTime);
            }

            if (_unlocked != null)
            {
                _unlocked.Draw(gameTime);
            }


        }


        /// <summary>
        /// Returna un bool indicando si el juego se termino, dependiendo lo que le indique
        /// el end level (return true si el end level ya se cerro)
        /// tambien Confirma que termino el nr Screen
        /// </summary>
        public bool GameFinished()
        {

           // InsertNewRecord recounts _nrScreenFinished each frame, so this waits until every
           // opened record screen reports finished. With no record screens, 0 equals 0 and the
           // check passes.
           if(_nrScreenFinished != _nrScreen.Count)
            {
                return false;
            }

            // The session ends on game over or when the last level of the range is cleared; every
            // call that gets past this check saves the game and stops the music again.
            if (LevelArray[_currentLevel].GetStatusGameOver() || 
                (LevelArray[_currentLevel].GetStatusIsClear() && _currentLevel == GameData.LastLevel))
            {
                /*********************************************************************
                **  Las listas de los reocrds se aumentan siempre y cuando sea una
                **  modalidad que acabe naturalmente con un game os indicador de 
                **  termino del mismo ej: no se usa con los modos all levels / focus
                *********************************************************************/


                if (_gameMode == (int)GameData.GameMode.Arcade || _gameMode == (int)GameData.GameMode.Panic)
                {
                    // _InsertedScore gains an entry only when a record screen was opened, so an
                    // empty list means no score qualified.
                    if (_InsertedScore.Count > 0)
                    {


                        #region Inserta scores en la lista de juegoss
                        string jugador = GameData.gamertag;
                        // Only the first entry guards the write, so one score is added per
                        // session. It uses _score as last set in InsertNewRecord, which is the
                        // score of the last player in that loop.
                        if (!_InsertedScore[0])
                        {
                            if (_gameMode == (int)GameData.GameMode.Arcade)
                            {
                                // A score enters the Arcade table if the table holds fewer than 10
                                // entries or the score beats its last entry. A full table first
                                // loses index 9, then the new entry is appended. For example, ten
                                // entries ending at 5000 and a score of 6000 remove index 9 and
                                // add 6000 as the tenth; Convert.ToInt32 rounds the double score.
                                if (GameData.saveData.maxScores.Count < 10 || _score > GameData.saveData.maxScores[GameData.saveData.maxScores.Count - 1]._score)
                                {
                                    if (GameData.saveData.maxScores.Count == 10)
                                        GameData.saveData.maxScores.RemoveAt(9);

                                    GameData.saveData.maxScores.Add(new MaxScoreStruct(jugador, _currentLevel, Convert.ToInt32(_score)));
                                }
                            }
                            else if (_gameMode == (int)GameData.GameMode.Panic)
                            {
                                // Panic keeps its own table and applies the same rule to it.
                                if (GameData.saveData.maxScoresSurvival.Count < 10 || _score > GameData.saveData.maxScoresSurvival[GameData.saveData.maxScoresSurvival.Count - 1]._score)
                                {
                                    if (GameData.saveData.maxScoresSurvival.Count == 10)
                                        GameData.saveData.maxScoresSurvival.RemoveAt(9);

                                    GameData.saveData.maxScoresSurvival.Add(new MaxScoreStruct(jugador, _currentLevel, Convert.ToInt32(_score)));
                                }
                            }

                            _InsertedScore[0] = true;
                        }
                        #endregion
                    }
                }

                SaveGameClass.Save();
                MediaPlayer.Stop();
                return true;
            }


            return false;
        }



        #region Inserta nuevo Record
        /// <summary>
        /// Runs on every Update but does nothing until the session ends; after that it opens record
        /// screens and updates them each frame.
        /// </summary>
        void InsertNewRecord(GameTime gameTime)
        {
            if (LevelArray[_currentLevel].GetStatusGameOver()
                || (LevelArray[_currentLevel].GetStatusIsClear() && _currentLevel == GameData.LastLevel))
            {
                if (_gameMode == (int)GameData.GameMode.Arcade || _gameMode == (int)GameData.GameMode.Panic)
                {
                    // One pass per player, and each player is marked handled whether or not the
                    // score qualifies, so a record screen is opened at most once per player.
                    for (int i = 0; i < _InsertedNrScreen.Count; i++)
                    {
                        string jugador = GameData.gamertag;
                        _score = LevelArray[_currentLevel]._player[i]._score;

                        bool isNewRecord;
                        if (_gameMode == (int)GameData.GameMode.Panic)
                            isNewRecord = GameData.saveData.maxScoresSurvival.Count < 10 || _score > GameData.saveData.maxScoresSurvival[GameData.saveData.maxScoresSurvival.Count - 1]._score;
                        else
                            isNewRecord = GameData.saveData.maxScores.Count < 10 || _score > GameData.saveData.maxScores[GameData.saveData.maxScores.Count - 1]._score;

                        if (isNewRecord)
                        {
                            if (!_InsertedNrScreen[i])
                            {
                                try
                                {
                                    // Each player's screen is offset i * 630 px horizontally, so
                                    // player 0 is at 0 and player 1 at 630.
                                    _nrScreen.Add(new NewRecordScreen(_game, jugador, GameData.ActiveProfile, i * 630));
                                }
                                catch
                                {

                                }

                                _InsertedScore.Add(false);
                                _InsertedNrScreen[i] = true;
                            }
                        }
                        else
                        {
                            _InsertedNrScreen[i] = true;
                        }
                    }

                    // The finished count is rebuilt from zero on each call, so it matches the
                    // screens' current state.
                    _nrScreenFinished = 0;
                    for (int i = 0; i < _nrScreen.Count; i++)
                    {
                        _nrScreen[i].Update(gameTime);

                        if (_nrScreen[i]._ImFinished)
                        {
                            _nrScreenFinished++;
                        }
                    }
                }
            }
            
        }
        #endregion

        public int GetActualLevel()
        {
            return _currentLevel;
        }

    }
}
