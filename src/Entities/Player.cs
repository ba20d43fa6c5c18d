/*
 * Runs one player's half of a level. The constructor reads the level file and builds the wheel,
 * block, laser, explosion and message managers, plus the overlay screens. All of them are shifted
 * right by _desplazamiento: 0 for player 1, 630 for player 2. Each frame, Update checks the end
 * conditions (wheels exhausted, Panic timer at zero, board cleared, lasers used up, time over) and
 * advances the matching overlay. While play is live it also updates the managers and fires lasers
 * from gamepad or keyboard input. Drawing is split so that explosions, lasers and messages come
 * from DrawStage2, separate from the board and overlays in DrawStage1. The GetStatus methods
 * report when each overlay's animation has finished.
 */
using System;
using Microsoft.Xna.Framework;
using LaserBreaker.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace LaserBreaker.Entities
{
    class Player
    {
        #region Variables / Items

        /// <summary>
        /// The first line of the level file. It is kept so RestartScreen can rebuild the level-name
        /// animation.
        /// </summary>
        string _levelName;

        //Objetos Manejadores
        ExplosionManage _explosionManager;
        public WheelManage _wheelManager;
        public BlockManage _blockManager;
        LaserManage _laserManager;
        SpriteBatch _spriteBatch;
        public LevelNameAnimation _levelNameAnim;
        Game _game;

        /// <summary>
        /// Laser velocity, recomputed from the wheel's rotation in every live frame before any shot
        /// is fired.
        /// </summary>
        Vector2 speed_laser;
        /// <summary>
        /// Seconds of live play. Update uses it to enable pause after 0.5 s and clamps it to
        /// GameData.MaxTime once the board is clear.
        /// </summary>
        double _elapsedTime = 0.0;

        //Gameover screen
        public GameOver _gameOverScreen;

        //IsClear screen
        IsClear _isClearScreen;

        //ZeroLasers screen
        public ZeroLasers _zeroLasersScreen;

        //TimeOver screen
        public TimeOver _timeOverScreen;

        //Score screen
        public Score _scoreScreen;
        /// <summary>
        /// A copy of the score screen's score, refreshed at the start of each Update.
        /// </summary>
        public double _score = 0;

        //Vidas iniciales
        public int _initialLives;

        /// <summary>
        /// Horizontal pixel offset of this player's half of the screen, passed to every manager and
        /// overlay so each draws in the right half.
        /// </summary>
        public int _desplazamiento;

        MessageManager _messageManager;

        SoundEffect _fire;

        PlayerIndex _playerController;

        MultiPlayerPressStart _MPressStart;

        #endregion

        #region Statuses

        public bool _isClear = false;
        public bool _isGameOver = false;
        public bool _ZeroLasers = false;
        public bool _TimeOver = false;
        public bool _ScoreUpdated = false;
        public bool _LostLife = false;
        public bool _BackEnable = true;

        /// <summary>
        /// True once the controller binding is final. Player 1 sets it in the constructor. Player 2
        /// leaves it false until Update sees GameData.Player2Asigned and rebinds.
        /// </summary>
        bool reasigned;

        //Effect to display levelName
        int mAlphaValue = 1;
        /// <summary>
        /// Each fade step raises mAlphaValue by this amount.
        /// </summary>
        int mFadeIncrement = 3;
        /// <summary>
        /// Seconds left until the next fade step. It starts at 0.035 and is reset to 0.005 after
        /// each step.
        /// </summary>
        double mFadeDelay = .035;
        /// <summary>
        /// Compared against (int)GameData.GameMode values to pick which timer rule applies.
        /// </summary>
        int _gameMode;
        #endregion

        #region Constructor
        public Player(Game game, string filefullpath, int player, int gameMode)
        {
            // A player value other than 1 or 2 leaves the offset at 0 and the controller at the
            // PlayerIndex default.
            if (player == 1)
            {
                _desplazamiento = 0;
                _playerController = GameData.activePlayer;
                reasigned = true;
            }
            else if (player == 2)
            {
                _desplazamiento = 630;
                _playerController = GameData.activePlayer2;
            }

            StreamReader file;

            // One reader is shared by the name read below, BlockManage and LaserManage. Each
            // consumes the following lines in turn, so the order of these constructor calls must
            // match the file layout.
            file = new StreamReader(filefullpath);
            _spriteBatch = new SpriteBatch(game.GraphicsDevice);

            _game = game;

            // Line one is the level name; the next two lines are skipped here.
            _levelName = file.ReadLine();
            file.ReadLine();
            file.ReadLine();

            _levelNameAnim = new LevelNameAnimation(game.GraphicsDevice, game.Content, _levelName,_desplazamiento);

            _initialLives = GameData.Lives;
            _gameMode = gameMode;

            _fire = GameData.GlobalContentManager.Load<SoundEffect>(@"Sounds/FX/fire");

            //Gameover screen
            _gameOverScreen = new GameOver(game.GraphicsDevice, game.Content,_desplazamiento,gameMode);

            //IsClear screen
            _isClearScreen = new IsClear(game.GraphicsDevice, game.Content,_desplazamiento, gameMode);

            //ZeroLasers screen
            _zeroLasersScreen = new ZeroLasers(game.GraphicsDevice, game.Content,_desplazamiento);

            //Score screen
            _scoreScreen = new Score(game.GraphicsDevice, game.Content,_desplazamiento, gameMode);

            //TimeOver screen
            _timeOverScreen = new TimeOver(game.GraphicsDevice, game.Content, _desplazamiento);

            //Multiplayer Press Start
            _MPressStart = new MultiPlayerPressStart(game.GraphicsDevice,game.Content,_desplazamiento);

            //Text Messages manager
            _messageManager = new MessageManager(game,_spriteBatch);

            //Manejador de Explosiones
            _explosionManager = new ExplosionManage(game);

            //Manejador de Ruedas
            _wheelManager = new WheelManage(game, _explosionManager,_spriteBatch,_desplazamiento);

            //Manejador de bloques
            _blockManager = new BlockManage(game, file, _explosionManager,_desplazamiento);

            //Manejador de Laseres
            _laserManager = new LaserManage(game,_blockManager.getBlockList(), _explosionManager, _wheelManager,file,_spriteBatch,_messageManager, _scoreScreen,_desplazamiento, gameMode);
            // Closed only after LaserManage has read its part of the stream.
            file.Close();

        }

        # endregion
        
        #region Logic
        public void Update(GameTime gametime)
        {
            // This rebinds player 2 once, after the second player joins. The player and each wheel
            // are switched to activePlayer2, then reasigned stops the loop from repeating.
            if (GameData.Player2Asigned && _desplazamiento == 630 && !reasigned)
            {
                _playerController = GameData.activePlayer2;

                for (int i = 0; i < _wheelManager._wheelList.Count; i++)
                {
                    _wheelManager._wheelList[i]._playerController = GameData.activePlayer2;
                }

                reasigned = true;
            }

            //Fade Text
            mFadeDelay -= gametime.ElapsedGameTime.TotalSeconds;
            // The remainder is not carried over when the delay resets to 0.005. At 60 fps each
            // frame (about 0.0167 s) exceeds 0.005, so after the first 0.035 s the alpha rises by
            // 3 every frame.
            if (mFadeDelay <= 0)
            {
                mFadeDelay = .005;
                mAlphaValue += mFadeIncrement;
            }

            _score = _scoreScreen._score;

            // The press-start animation plays first. The level-name animation only starts after it
            // finishes, and not after game over.
            if (!_MPressStart._AnimationFinished)
            {
                _MPressStart.Update(gametime);
            }

            if (!_isGameOver && _MPressStart._AnimationFinished)
            {
                _levelNameAnim.Update(gametime);
            }

            // Game over is entered either when the wheel manager runs out or when the Panic-mode
            // timer reaches zero. In the Panic case the timer is clamped at 0.
            if (_wheelManager.IsGameOver())
            {
                _isGameOver = true;
                _gameOverScreen.Update(gametime);
            }

            if (GameData.elapsedTime <= 0 && _gameMode == (int)GameData.GameMode.Panic)
            {
                _isGameOver = true;
                GameData.elapsedTime = 0.0;
                _gameOverScreen.Update(gametime);
            }

            // On the first cleared frame this snapshots the consumed time, wheel count and
            // remaining lasers into the score screen. The _consumedTime == 0 guard stops later
            // frames from overwriting them, though a recorded time of exactly 0 would let the
            // snapshot repeat.
            if (_blockManager.IsClear(false))
            {
                if (_elapsedTime > GameData.MaxTime)
                    _elapsedTime = GameData.MaxTime;

                if (_scoreScreen._consumedTime == 0)
                {
                    _scoreScreen._consumedTime = GameData.elapsedTime;
                    _scoreScreen.deads = _wheelManager.GetCount();
                    _scoreScreen.lasersAvailables = _laserManager.AvailableLasers;
                }


                _isClearScreen.Update(gametime);
            }

            // Once the clear animation ends, the score is rebuilt and updated every frame, and
            // _isClear is latched.
            if (_isClearScreen._AnimationFinished)
            {
                _isClear = true;
                _scoreScreen.BuildScore();
                _scoreScreen.Update(gametime);
            }

            // Out of lasers means: no laser in flight, none left, the explosion manager still
            // allows another life, and the board is not clear.
            if (!_laserManager.IsThereALaser() && _laserManager.AvailableLasers == 0 && _explosionManager.CanIUseAnotherLife() && !_blockManager.IsClear(false))
            {
                _ZeroLasers = true;
                _zeroLasersScreen.Update(gametime);
            }

            // The MaxTime limit applies only in Arcade, Multiplayer and Training. Panic mode ends
            // at zero instead, as checked above.
            if (_gameMode == (int)GameData.GameMode.Arcade || _gameMode == (int)GameData.GameMode.Multiplayer || _gameMode == (int)GameData.GameMode.Training)
            {
                if (GameData.elapsedTime >= GameData.MaxTime)
                {
                    _TimeOver = true;
                    GameData.elapsedTime = GameData.MaxTime;
                    _timeOverScreen.Update(gametime);
                }
            }

            // With no active wheel, no game over and another life allowed, the level is flagged
            // for reset and the next wheel is activated.
            if (!_wheelManager.IsAWheelActive() && !_wheelManager.IsGameOver() && _explosionManager.CanIUseAnotherLife())
            {
                GameData.ResetLevel = true;
                _wheelManager.ActivateNewWheel();
            }

            // Live play needs all of these: the name animation done, and no game over, clear,
            // zero-lasers or time-over state.
            if (_levelNameAnim._AnimationFinished && !_wheelManager.IsGameOver()
                        && !_blockManager.IsClear(false) && !_ZeroLasers && !_TimeOver)
            {
                _elapsedTime += gametime.ElapsedGameTime.TotalSeconds;

                // Pause becomes available only after half a second of live play.
                if (_elapsedTime > 0.5)
                    GameData.PauseEnabled = true;

                // While any explosion exists, the right motor of this player's pad rumbles at 0.3;
                // otherwise both motors stop. The pad is chosen by the offset.
                if (GameData.Vibration)
                {
                    if (_explosionManager._explosionList.Count > 0)
                    {
                        if (_desplazamiento == 0 && GameData.Vibration)
                            GamePad.SetVibration(GameData.activePlayer, 0.0f, 0.3f);
                        else
                            GamePad.SetVibration(GameData.activePlayer2, 0.0f, 0.3f);
                    }
                    else
                        if (_desplazamiento == 0)
                            GamePad.SetVibration(GameData.activePlayer, 0.0f, 0.0f);
                        else
                            GamePad.SetVibration(GameData.activePlayer2, 0.0f, 0.0f);

                }
                if (_wheelManager.IsAWheelActive())
                {
                    _wheelManager.Update(gametime);
                }

                _explosionManager.Update(gametime);
                _blockManager.Update(gametime);
                _laserManager.Update(gametime);
                _messageManager.Update(gametime);

                // Shots need an active wheel to fire from.
                if (_wheelManager.IsAWheelActive())
                {
                    GamePadState gamePadState = GamePad.GetState(_playerController);

                    // The angle is measured from vertical, so X = speed·sin(r) and Y =
                    // −speed·cos(r). Rotation 0 gives (0, −LaserSpeed), straight up the screen.
                    // Rotation π/2 gives (LaserSpeed, 0), to the right.
                    speed_laser.X = (float)(GameData.LaserSpeed * (Math.Cos((Math.PI / 2) - _wheelManager.GetRotation())));
                    speed_laser.Y = -(float)(GameData.LaserSpeed * (Math.Sin((Math.PI / 2) - _wheelManager.GetRotation())));

                    if (!_blockManager.IsClear(false))
                    {
                        // Manejo de XBox360
                        if (gamePadState.IsButtonDown(Buttons.X) && !_laserManager.GetLaserStatus() && _laserManager._redLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Red, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Red, Color.Red, 30);
                            // The colour count is spent here, after activation, not inside
                            // LaserManage.
                            _laserManager._redLasers -= 1;
                            _fire.Play();
                        }

                        if (gamePadState.IsButtonDown(Buttons.A) && !_laserManager.GetLaserStatus() && _laserManager._greenLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Green, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Green, Color.Green, 30);
                            _laserManager._greenLasers -= 1;
                            _fire.Play();
                        }

                        if (gamePadState.IsButtonDown(Buttons.B) && !_laserManager.GetLaserStatus() && _laserManager._blueLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Blue, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Blue, Color.Blue, 30);
                            _laserManager._blueLasers -= 1;
                            _fire.Play();
                        }

                        if (gamePadState.IsButtonDown(Buttons.Y) && !_laserManager.GetLaserStatus() && _laserManager._yellowLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Yellow, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Yellow, Color.Yellow, 30);
                            _laserManager._yellowLasers -= 1;
                            _fire.Play();
                        }
                    }


                    //Manejo de PC
                    KeyboardState keyboardState = Keyboard.GetState();

                    speed_laser.X = (float)(GameData.LaserSpeed * (Math.Cos((Math.PI / 2) - _wheelManager.GetRotation())));
                    speed_laser.Y = -(float)(GameData.LaserSpeed * (Math.Sin((Math.PI / 2) - _wheelManager.GetRotation())));


                    if (!_blockManager.IsClear(false))
                    {
                        if (keyboardState.IsKeyDown(Keys.E) && !_laserManager.GetLaserStatus() && _laserManager._redLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Red, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Red, Color.Red, 30);
                            _laserManager._redLasers -= 1;
                            _fire.Play();
                        }

                        if (keyboardState.IsKeyDown(Keys.Q) && !_laserManager.GetLaserStatus() && _laserManager._greenLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Green, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Green, Color.Green, 30);
                            _laserManager._greenLasers -= 1;
                            _fire.Play();
                        }

                        if (keyboardState.IsKeyDown(Keys.W) && !_laserManager.GetLaserStatus() && _laserManager._blueLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Blue, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Blue, Color.Blue, 30);
                            _laserManager._blueLasers -= 1;
                            _fire.Play();
                        }

                        if (keyboardState.IsKeyDown(Keys.R) && !_laserManager.GetLaserStatus() && _laserManager._yellowLasers > 0)
                        {
                            _laserManager.ActivateLaser(_wheelManager.GetPosition(), Color.Yellow, speed_laser);
                            _explosionManager.CreateExplosion(_wheelManager.GetPosition() + speed_laser, Color.Yellow, Color.Yellow, 30);
                            _laserManager._yellowLasers -= 1;
                            _fire.Play();
                        }
                    }
                }
            }
        }

        public void DrawStage1(GameTime gameTime)
        {
            // Drawing priority is the game-over screen, then the score screen after the clear
            // animation, then the live board.
            if (_isGameOver)
            {
                _gameOverScreen.Draw(gameTime);
            }
            else if (_isClearScreen._AnimationFinished)
            {
                _scoreScreen.Draw(gameTime);

            }
            else
            {
                _spriteBatch.Begin();

                // While paused, the board, wheels and score mark are hidden, but the overlays
                // below still draw.
                if (!GameData.isPause)
                {
                    _blockManager.DrawShadows(gameTime);
                    _blockManager.Draw(gameTime);

                    _wheelManager.DrawShadow(gameTime);
                    _wheelManager.Draw(gameTime);

                    _scoreScreen.DrawMark(gameTime);
                }

                // The clear overlay is drawn only while its animation is still running; afterwards
                // the score screen takes over.
                if (_blockManager.IsClear(false) && !_isClearScreen._AnimationFinished)
                    _isClearScreen.Draw(gameTime);

                if (_ZeroLasers)
                    _zeroLasersScreen.Draw(gameTime);

                if (_TimeOver)
                    _timeOverScreen.Draw(gameTime);

                if (!_MPressStart._AnimationFinished)
                    _MPressStart.Draw(gameTime);

                _spriteBatch.End();
            }

            // The level name gets its own batch after the board so it appears on top. It is hidden
            // before press-start finishes and after game over.
            if (!_isGameOver && _MPressStart._AnimationFinished)
            {
                _spriteBatch.Begin();
                _levelNameAnim.Draw(gameTime);
                _spriteBatch.End();
            }
        }

        public void DrawStage2(GameTime gameTime)
        {

            // Effects draw only while the board is shown, meaning not game over and not on the
            // score screen, and not while paused.
            if (!_isGameOver && !_isClearScreen._AnimationFinished)
            {
                if (!GameData.isPause)
                {
                    _spriteBatch.Begin();
                    _explosionManager.Draw(gameTime);
                    _laserManager.Draw(gameTime);
                    _messageManager.Draw(gameTime);
                    _spriteBatch.End();
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Reports cleared only when the score screen's animation has finished, not as soon as the
        /// blocks are gone.
        /// </summary>
        public bool GetStatusIsClear()
        {
            if (_scoreScreen._AnimationFinished)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Likewise reports game over only after the game-over screen's animation completes.
        /// </summary>
        public bool GetStatusGameOver()
        {
            if (_gameOverScreen._AnimationFinished)
                return true;
            else
                return false;
        }
        public bool GetStatusZeroLasers()
        {
            return _zeroLasersScreen._AnimationFinished;
        }
        public bool GetStatusTimeOver()
        {
            return _timeOverScreen._AnimationFinished;
        }
        public bool GetStatusLostLife()
        {
            return _LostLife;
        }

        /// <summary>
        /// A life is taken by removing a wheel through the wheel manager.
        /// </summary>
        public void RemoveALife()
        {
            _wheelManager.RemoveWheel();
        }

        public void RestartScreen()
        {
            // A fresh animation replays the level name from the start; no other state is reset.
            _levelNameAnim = new LevelNameAnimation(_game.GraphicsDevice, _game.Content, _levelName,_desplazamiento);
        }

        #endregion



    }
}
