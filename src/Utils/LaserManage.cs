/*
 * Runs one laser at a time for a level: it reads the starting green, red, blue and yellow laser
 * counts from the first line of a stream, then moves, collides, scores and draws the emitter at
 * index 0 of _laserList. Each Update recomputes the available total and spawns an emitter when the
 * list is empty. Otherwise it advances the laser by its speed and runs the wheel, border and block
 * checks in that order, each guarded because an earlier one may remove the laser. Block hits come
 * from rays cast against block bounding boxes: BlockBehavior code 3 reflects the laser and 2
 * destroys the block and adds score. _blockList is the caller's own list object, so block removals
 * made here are visible wherever that list is shared.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;


namespace LaserBreaker.Utils
{
    internal class LaserManage
    {
        /// <summary>
        /// Every method reads or moves only element 0; Update adds an emitter only when the list is
        /// empty, so in normal flow it holds zero or one laser.
        /// </summary>
        private List<ParticleEmitter2D> _laserList = new List<ParticleEmitter2D>();
        private List<Block> _blockList = new List<Block>();
        private ExplosionManage _explosionManager;
        private WheelManage _wheelManager;
        private MessageManager _messageManager;
        private Score _scoreCount;
        private Game _game;
        private SpriteBatch _sbatch;
        /// <summary>
        /// The initial 1000 is overwritten in the constructor by the sum of the four colour counts
        /// and recomputed from them at the start of every Update.
        /// </summary>
        public int _AvailableLasers = 1000;
        /// <summary>
        /// Parsed from the stream; nothing in this class decrements them, so the available total
        /// changes only if other code changes these fields.
        /// </summary>
        public int _greenLasers, _redLasers, _blueLasers, _yellowLasers;
        private Texture2D _blueTex, _redTex, _greenTex, _yellowTex;
        /// <summary>
        /// Fixed starting total, compared with the current total to decide the one shot bonus.
        /// </summary>
        public int _initialLasers;
        private SoundEffect _explosionFX, _reboundFX;
        /// <summary>
        /// Nearest block-hit parameter from the latest ray search; reset to null on each block
        /// check and reused during the push-out step.
        /// </summary>
        private float? distance = null;
        /// <summary>
        /// Horizontal pixel offset handed to every emitter and added to every HUD x position; in
        /// multiplayer, 0 selects player one's lives and any other value player two's.
        /// </summary>
        private int _desplazamiento;
        /// <summary>
        /// Laser position at the end of the previous block check; Vector2.Zero marks a fresh laser
        /// and makes the next block check skip all testing.
        /// </summary>
        private Vector2 _lastPosition;
        private int _gameMode;

        public int AvailableLasers
        {
            get { return _AvailableLasers; }
        }

        /// <summary>
        /// Precondition: the stream's next line holds at least four comma-separated integers in
        /// green, red, blue, yellow order, e.g. "2,1,0,3" gives 6 available and 6 initial lasers.
        /// Fewer fields throw IndexOutOfRangeException, non-numeric fields throw FormatException,
        /// and a null line at end of stream fails on Split.
        /// </summary>
        public LaserManage(Game game, List<Block> blockList, ExplosionManage explosionManager, WheelManage wheelManager, StreamReader file, SpriteBatch sbatch, MessageManager messageManager, Score scoreCount, int desplazamiento, int gameMode)
        {
            _game = game;
            _sbatch = sbatch;
            _blockList = blockList;
            _explosionManager = explosionManager;
            _wheelManager = wheelManager;
            _messageManager = messageManager;
            _scoreCount = scoreCount;
            _desplazamiento = desplazamiento;
            _gameMode = gameMode;

            string letras = file.ReadLine(); // Leer la primera fila
            string[] lasers = letras.Split(',');

            // Miniature textures are used only by Draw for the per-colour counters.
            _blueTex = GameData.GlobalContentManager.Load<Texture2D>("Miniatures/blue");
            _redTex = GameData.GlobalContentManager.Load<Texture2D>("Miniatures/red");
            _greenTex = GameData.GlobalContentManager.Load<Texture2D>("Miniatures/green");
            _yellowTex = GameData.GlobalContentManager.Load<Texture2D>("Miniatures/yellow");
            _greenLasers = Convert.ToInt32(lasers[0]);
            _redLasers = Convert.ToInt32(lasers[1]);
            _blueLasers = Convert.ToInt32(lasers[2]);
            _yellowLasers = Convert.ToInt32(lasers[3]);
            _AvailableLasers = _greenLasers + _redLasers + _blueLasers + _yellowLasers;
            _initialLasers = _greenLasers + _redLasers + _blueLasers + _yellowLasers;
            _explosionFX = GameData.GlobalContentManager.Load<SoundEffect>("Sounds/FX/explosion");
            _reboundFX = GameData.GlobalContentManager.Load<SoundEffect>("Sounds/FX/rebound");
            
            // With all four counts at zero no emitter is added, so the list starts empty and every
            // Update retries creation.
            CreateNewLaser();
        }

        /// <summary>
        /// Tests the cached total, which Update refreshes just before calling this, so a laser
        /// appears only while some colour count is above zero. Zeroing _lastPosition makes the next
        /// CheckCollisionWithBlocks skip its tests for this new laser.
        /// </summary>
        public void CreateNewLaser()
        {
            if (AvailableLasers != 0)
            {
                _laserList.Add(new ParticleEmitter2D(_game, 100, _desplazamiento));
                _lastPosition = Vector2.Zero;
            }
        }

        /// <summary>
        /// Requires a laser in the list; with an empty list the index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ActivateLaser(Vector2 origin, Color color, Vector2 speed)
        {
            _laserList[0].Activate(origin, color, speed);
        }

        /// <summary>
        /// An empty list reports true; otherwise the answer is whatever the current emitter's
        /// ViewState returns.
        /// </summary>
        public bool GetLaserStatus()
        {
            if (_laserList.Count == 0)
            {
                return true;
            }
            else
            {
                return _laserList[0].ViewState();
            }            
        }

        /// <summary>
        /// Casts five rays from the laser position: one along speed_laser and one along each axis
        /// direction. The nearest hit over all rays and blocks wins, and the outcome is decided
        /// only if that hit lies within this frame's step.
        /// </summary>
        private void CheckCollisionWithBlocks()
        {
            // Ray.Intersects returns a multiple of the direction vector, so for ray1 the hit point
            // is position + t * speed_laser; every candidate point below is projected this way,
            // along speed_laser.
            Ray ray1 = new Ray(new Vector3(_laserList[0].position.X, _laserList[0].position.Y, 0), new Vector3(_laserList[0].speed_laser.X, _laserList[0].speed_laser.Y, 0));
            Ray ray2 = new Ray(new Vector3(_laserList[0].position.X, _laserList[0].position.Y, 0), new Vector3(-1, 0, 0));
            Ray ray3 = new Ray(new Vector3(_laserList[0].position.X, _laserList[0].position.Y, 0), new Vector3(1, 0, 0));
            Ray ray4 = new Ray(new Vector3(_laserList[0].position.X, _laserList[0].position.Y, 0), new Vector3(0, -1, 0));
            Ray ray5 = new Ray(new Vector3(_laserList[0].position.X, _laserList[0].position.Y, 0), new Vector3(0, 1, 0));

            distance = null;
            Block rebote = null;
            Vector2? punto = null;
            int? indice = null;

            // Skipped on the first call after CreateNewLaser, when _lastPosition is still zero.
            if (_lastPosition != Vector2.Zero)
            {
                for (int i = 0; i < _blockList.Count; i++)
                {
                    float? result = ray1.Intersects(_blockList[i]._bbox);
                    if (result != null)
                    {
                        // The lifted comparison result < null is false, so the distance == null
                        // clause is what lets the first hit be recorded.
                        if (result < distance || distance == null)
                        {
                            distance = result;
                            rebote = _blockList[i];
                            punto = distance * _laserList[0].speed_laser + _laserList[0].position;
                            indice = i;
                        }
                    }
                }
                // Same nearest-hit search for the left, right, up and down rays; they share
                // distance, so a later ray replaces the choice only when strictly closer, and on a
                // tie the earlier ray is kept.
                for (int i = 0; i < _blockList.Count; i++)
                {
                    float? result = ray2.Intersects(_blockList[i]._bbox);
                    if (result != null)
                    {
                        if (result < distance || distance == null)
                        {
                            distance = result;
                            rebote = _blockList[i];
                            punto = distance * _laserList[0].speed_laser + _laserList[0].position;
                            indice = i;
                        }
                    }
                }
                for (int i = 0; i < _blockList.Count; i++)
                {
                    float? result = ray3.Intersects(_blockList[i]._bbox);
                    if (result != null)
                    {
                        if (result < distance || distance == null)
                        {
                            distance = result;
                            rebote = _blockList[i];
                            punto = distance * _laserList[0].speed_laser + _laserList[0].position;
                            indice = i;
                        }
                    }
                }
                for (int i = 0; i < _blockList.Count; i++)
                {
                    float? result = ray4.Intersects(_blockList[i]._bbox);
                    if (result != null)
                    {
                        if (result < distance || distance == null)
                        {
                            distance = result;
                            rebote = _blockList[i];
                            punto = distance * _laserList[0].speed_laser + _laserList[0].position;
                            indice = i;
                        }
                    }
                }
                for (int i = 0; i < _blockList.Count; i++)
                {
                    float? result = ray5.Intersects(_blockList[i]._bbox);
                    if (result != null)
                    {
                        if (result < distance || distance == null)
                        {
                            distance = result;
                            rebote = _blockList[i];
                            punto = distance * _laserList[0].speed_laser + _laserList[0].position;
                            indice = i;
                        }
                    }
                }

                if (distance != null)
                {
                    // Converts the hit parameter to a length with GameData.LaserSpeed and handles
                    // the hit only when one step reaches it. E.g. t 0.4 with LaserSpeed 10 gives
                    // 4; a speed of (3,4) has length 5 ≥ 4, so the hit is processed this frame.
                    distance *= GameData.LaserSpeed;
                    Vector2 check_position = _laserList[0].position + _laserList[0].speed_laser;
                    var test = Vector2.Distance(_laserList[0].position, check_position);
                    if (test >= distance)
                    {
                        // Only codes 3 (reflect) and 2 (destroy) are acted on below; with any
                        // other code the laser keeps moving unchanged.
                        int behavior = BlockBehavior.GetBehavior(rebote._blockColor, _laserList[0]._laserColor);
                        if (behavior == 3)
                        {
                            // Snaps the laser onto the hit point first, because the corner and
                            // face tests below compare that exact position with the box edges.
                            _laserList[0].position = punto.Value;
                            Vector2 topLeft = new Vector2(rebote._bbox.Min.X, rebote._bbox.Min.Y);
                            Vector2 botLeft = new Vector2(rebote._bbox.Min.X, rebote._bbox.Max.Y);
                            Vector2 topRigth = new Vector2(rebote._bbox.Max.X, rebote._bbox.Min.Y);
                            Vector2 botRigth = new Vector2(rebote._bbox.Max.X, rebote._bbox.Max.Y);
                            // Exact float equality: the corner branch runs only when the hit point
                            // lands exactly on one of the four box corners.
                            if (punto == topLeft || punto == botLeft || punto == topRigth || punto == botRigth)
                            {
                                // reflex points back along the travel diagonal and directionNorm
                                // along it; both are ruled out, and the first remaining diagonal
                                // whose neighbouring pixel CheckPoint finds free is used as a
                                // multiplier. E.g. speed (3,-2): reflex is t and directionNorm is
                                // p, so z is tried first (free gives (-3,2)), then q (free leaves
                                // (3,-2)); if none qualifies the speed is fully reversed.
                                Vector2 z = new Vector2(-1, -1), t = new Vector2(-1, 1), p = new Vector2(1, -1), q = new Vector2(1, 1);
                                Vector2 reflex = new Vector2(Math.Sign(-_laserList[0].speed_laser.X), Math.Sign(-_laserList[0].speed_laser.Y));
                                Vector2 directionNorm = -reflex;
                                bool pointInside1 = CheckPoint(_laserList[0].position + z), pointInside2 = CheckPoint(_laserList[0].position + t), pointInside3 = CheckPoint(_laserList[0].position + p), pointInside4 = CheckPoint(_laserList[0].position + q);
                                if (z == reflex)
                                    pointInside1 = false;
                                if (t == reflex)
                                    pointInside2 = false;
                                if (p == reflex)
                                    pointInside3 = false;
                                if (q == reflex)
                                    pointInside4 = false;
                                if (z == directionNorm)
                                    pointInside1 = false;
                                if (t == directionNorm)
                                    pointInside2 = false;
                                if (p == directionNorm)
                                    pointInside3 = false;
                                if (q == directionNorm)
                                    pointInside4 = false;

                                if (pointInside1)
                                    _laserList[0].speed_laser *= z;
                                else if (pointInside2)
                                    _laserList[0].speed_laser *= t;
                                else if (pointInside3)
                                    _laserList[0].speed_laser *= p;
                                else if (pointInside4)
                                    _laserList[0].speed_laser *= q;
                                else
                                    _laserList[0].speed_laser = -_laserList[0].speed_laser;
                            }
                            else if (_laserList[0].position.X == rebote._bbox.Min.X || _laserList[0].position.X == rebote._bbox.Max.X)
                            {
                                _laserList[0].speed_laser.X = -_laserList[0].speed_laser.X;
                            }
                            else if (_laserList[0].position.Y == rebote._bbox.Min.Y || _laserList[0].position.Y == rebote._bbox.Max.Y)
                            {
                                _laserList[0].speed_laser.Y = -_laserList[0].speed_laser.Y;
                            }

                            // One explosion marks every reflection; a laser that dies on this
                            // bounce gets two more.
                            _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, rebote._blockColor, 50);
                            // A laser flagged to die on its next bounce is deactivated and removed
                            // here, without _amountBounds being incremented.
                            if (_laserList[0]._nextBoundWillKillMe)
                            {
                                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, rebote._blockColor, 50);
                                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, rebote._blockColor, 50);
                                _laserList[0].Deactivate();
                                _laserList.RemoveAt(0);
                            }
                            else
                            {
                                // If the snapped point lies strictly inside another block, it is
                                // moved back along the path from _lastPosition to one unit before
                                // that block's entry point, so the laser does not start the next
                                // frame inside a block.
                                Vector3 help = new Vector3(_laserList[0].position, 0);
                                foreach (Block block in _blockList)
                                {
                                    if (block != rebote && block._bbox.Contains(help) == ContainmentType.Contains)
                                    {
                                        Vector3 direction = new Vector3((_laserList[0].position - _lastPosition), 0);
                                        direction.Normalize();
                                        ray1 = new Ray(new Vector3(_lastPosition, 0), direction);
                                        distance = ray1.Intersects(block._bbox);

                                        float newDist = distance.Value - 1;
                                        Vector3 newPos = new Vector3(_lastPosition, 0) + direction * newDist;
                                        _laserList[0].position.X = newPos.X;
                                        _laserList[0].position.Y = newPos.Y;                                        
                                    }
                                }                                

                                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, rebote._blockColor, 50);
                                // Counts block reflections; the wheel check and the goal bonuses
                                // read this counter.
                                _laserList[0]._amountBounds++;
                            }

                            _reboundFX.Play();
                        }

                        // Destroying a block: ordinary blocks give 100 points and goals give 2500,
                        // and the goal bonuses below stack. A direct goal hit with the first laser
                        // scores 2500 + 2000 + 10000 = 14500.
                        if (behavior == 2)
                        {
                            _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), rebote._blockColor, rebote._blockColor, 50);
                            _explosionFX.Play();

                            if (!rebote._isGoal)
                            {
                                _messageManager.AddMessage("Block destroyed", new Vector2(this._laserList[0].position.X, this._laserList[0].position.Y));
                                _scoreCount.AddScore(100);
                            }

                            if (rebote._isGoal)
                            {

                                _messageManager.AddMessage("Target destroyed", new Vector2(this._laserList[0].position.X, this._laserList[0].position.Y));

                                _scoreCount.AddScore(2500);
                            }

                            // Pays only when the single bounce so far was a wall bounce: one wall
                            // bounce and one total bounce.
                            if (rebote._isGoal && this._laserList[0]._amountWallBounds == 1 && this._laserList[0]._amountBounds == 1)
                            {
                                _messageManager.AddMessage("Accurate shot bonus", new Vector2(this._laserList[0].position.X, this._laserList[0].position.Y));

                                _scoreCount.AddScore(5000);
                            }

                            if (rebote._isGoal && this._laserList[0]._amountBounds == 0)
                            {
                                _messageManager.AddMessage("Direct shot bonus", new Vector2(this._laserList[0].position.X, this._laserList[0].position.Y));

                                _scoreCount.AddScore(2000);
                            }

                            // Pays when exactly one laser separates the starting and current
                            // totals, e.g. 6 initial and 5 available.
                            if (rebote._isGoal && this._initialLasers == this._AvailableLasers + 1)
                            {
                                _messageManager.AddMessage("One shot bonus", new Vector2(this._laserList[0].position.X, this._laserList[0].position.Y));

                                _scoreCount.AddScore(10000);
                            }

                            // Removes the block by the index recorded during the search, then
                            // drops the laser.
                            _blockList.RemoveAt(indice.Value);
                            _laserList.RemoveAt(0);
                        }
                    }
                }
            }

            // Saved for the next frame's push-out path and to allow block tests for this laser
            // from then on.
            if (_laserList.Count > 0)
                _lastPosition = _laserList[0].position;
        }

        /// <summary>
        /// Loses a life only after at least one bounce, so a freshly fired laser still over the
        /// wheel is ignored. The test uses _relativePosition truncated to ints against the active
        /// wheel's area, so GetActiveWheel must return a wheel.
        /// </summary>
        private void CheckCollisionWithWheel()
        {
            if (_laserList[0]._amountBounds > 0 && _wheelManager.GetActiveWheel()._area.Contains(new Point((int)_laserList[0]._relativePosition.X, (int)_laserList[0]._relativePosition.Y)))
            {
                // Outside multiplayer, Lives always drops; in multiplayer the offset decides which
                // player loses one and is recorded in PlayerWhoHasLostALife.
                if (_gameMode != (int)GameData.GameMode.Multiplayer)
                    GameData.Lives--;
                else
                {
                    if (_desplazamiento == 0)
                    {
                        GameData.Lives--;
                        GameData.PlayerWhoHasLostALife = 1;
                    }
                    else
                    {
                        GameData.LivesP2--;
                        GameData.PlayerWhoHasLostALife = 2;
                    }
                }
                _laserList.RemoveAt(0);
                // The explosion reads the active wheel's area, so it must come before RemoveWheel.
                _explosionManager.CreateExplosion(new Vector2(_wheelManager.GetActiveWheel()._area.X, _wheelManager.GetActiveWheel()._area.Y), Color.Aquamarine, Color.Aquamarine, 50);
                _wheelManager.RemoveWheel();
                
                _explosionFX.Play();
            }
        }
        /// <summary>
        /// Each wall test predicts the next position (position + speed) against the emitter's
        /// _minpos/_maxpos and flips that axis, so a corner can flip both axes in one frame. Every
        /// test rechecks Count because a laser flagged to die is removed mid-method.
        /// </summary>
        private void CheckCollisionWithBorders()
        {
            if (_laserList.Count > 0 && _laserList[0].position.X + _laserList[0].speed_laser.X < _laserList[0]._minpos.X)
            {
                this._laserList[0].speed_laser.X = -this._laserList[0].speed_laser.X;
                // Wall bounces raise both the total and the wall counters that the goal bonuses
                // read.
                this._laserList[0]._amountBounds++;
                this._laserList[0]._amountWallBounds++;
                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), Color.White, _laserList[0]._laserColor, 50);
                if (_laserList[0]._nextBoundWillKillMe)
                {
                    _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, Color.White, 50);
                    _laserList[0].Deactivate();
                    _laserList.RemoveAt(0);
                }
               
                // The rebound sound plays even when the laser was just removed.
                _reboundFX.Play();
                
            }
            if (_laserList.Count > 0 && _laserList[0].position.X + _laserList[0].speed_laser.X > this._laserList[0]._maxpos.X)
            {
                this._laserList[0].speed_laser.X = -this._laserList[0].speed_laser.X;
                this._laserList[0]._amountBounds++;
                this._laserList[0]._amountWallBounds++;
                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), Color.White, _laserList[0]._laserColor, 50);
                if (_laserList[0]._nextBoundWillKillMe)
                {
                    _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, Color.White, 50);
                    _laserList[0].Deactivate();
                    _laserList.RemoveAt(0);
                }
               
                _reboundFX.Play();
                
            }
            if (_laserList.Count > 0 && _laserList[0].position.Y + _laserList[0].speed_laser.Y < _laserList[0]._minpos.Y)
            {
                this._laserList[0].speed_laser.Y = -this._laserList[0].speed_laser.Y;
                this._laserList[0]._amountBounds++;
                this._laserList[0]._amountWallBounds++;
                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), Color.White, _laserList[0]._laserColor, 50);
                if (_laserList[0]._nextBoundWillKillMe)
                {
                    _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, Color.White, 50);
                    _laserList[0].Deactivate();
                    _laserList.RemoveAt(0);
                }
                
                _reboundFX.Play();
                
            }
            if (_laserList.Count > 0 && _laserList[0].position.Y + _laserList[0].speed_laser.Y > _laserList[0]._maxpos.Y)
            {
                this._laserList[0].speed_laser.Y = -this._laserList[0].speed_laser.Y;
                this._laserList[0]._amountBounds++;
                this._laserList[0]._amountWallBounds++;
                _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), Color.White, _laserList[0]._laserColor, 50);
                if (_laserList[0]._nextBoundWillKillMe)
                {
                    _explosionManager.CreateExplosion(new Vector2(_laserList[0].position.X, _laserList[0].position.Y), _laserList[0]._laserColor, Color.White, 50);
                    _laserList[0].Deactivate();
                    _laserList.RemoveAt(0);
                }

                _reboundFX.Play();

            }
        }

        /// <summary>
        /// Order of steps: refresh the total, spawn and return if empty (no movement that frame),
        /// let the emitter update, move both positions by speed, then check the wheel, borders
        /// (only while ViewState is true) and blocks. Every check is guarded because the one before
        /// may remove the laser.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            _AvailableLasers = _greenLasers + _redLasers + _blueLasers + _yellowLasers;
            if (_laserList.Count == 0)
            {
                CreateNewLaser();
                return;
            }
            _laserList[0].Update(gameTime);
            // _relativePosition moves in step with position and is what the wheel check reads.
            _laserList[0].position += _laserList[0].speed_laser;
            _laserList[0]._relativePosition += _laserList[0].speed_laser;
            
            if (_laserList.Count > 0)
            {
                 CheckCollisionWithWheel();
            }
            if (_laserList.Count > 0 && _laserList[0].ViewState())
            {
                CheckCollisionWithBorders();
            }
            if (_laserList.Count > 0)
            {
                CheckCollisionWithBlocks();
            }
        }

        /// <summary>
        /// Draws the laser, then four HUD counters at y 639 in green, blue, red, yellow order,
        /// starting at x 120, 200, 280 and 360 plus the offset. Each count is drawn twice: a grey
        /// copy 2 pixels right and down, then the white text, giving a shadow.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            if (_laserList.Count > 0)
                _laserList[0].Draw(gameTime);

            // Dibujamos los marcadores de láser en la parte inferior
            _sbatch.Draw(_greenTex, new Rectangle(120 + _desplazamiento, 639, 28, 28), Color.White);
            // The text gap uses the texture's Height plus 4, independent of the 28-pixel drawn
            // icon size.
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _greenLasers.ToString(), new Vector2(_greenTex.Height + 4 + 122 + _desplazamiento, 644), new Color((byte)70, (byte)70, (byte)70, (byte)255));
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _greenLasers.ToString(), new Vector2(_greenTex.Height + 4 + 120 + _desplazamiento, 642), Color.White);

            _sbatch.Draw(_blueTex, new Rectangle(200 + _desplazamiento, 639, 28, 28), Color.White);
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _blueLasers.ToString(), new Vector2(_blueTex.Height + 4 + 202 + _desplazamiento, 644), new Color((byte)70, (byte)70, (byte)70, (byte)255));
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _blueLasers.ToString(), new Vector2(_blueTex.Height + 4 + 200 + _desplazamiento, 642), Color.White);

            _sbatch.Draw(_redTex, new Rectangle(280 + _desplazamiento, 639, 28, 28), Color.White);
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _redLasers.ToString(), new Vector2(_redTex.Height + 4 + 282 + _desplazamiento, 644), new Color((byte)70, (byte)70, (byte)70, (byte)255));
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _redLasers.ToString(), new Vector2(_redTex.Height + 4 + 280 + _desplazamiento, 642), Color.White);

            _sbatch.Draw(_yellowTex, new Rectangle(360 + _desplazamiento, 639, 28, 28), Color.White);
            _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _yellowLasers.ToString(), new Vector2(_yellowTex.Height + 4 + 362 + _desplazamiento, 644), new Color((byte)70, (byte)70, (byte)70, (byte)255));
             _sbatch.DrawString(GlobalResources.Texts_15p, "x " + _yellowLasers.ToString(), new Vector2(_yellowTex.Height + 4 + 360 + _desplazamiento, 642), Color.White);
        }

        /// <summary>
        /// True exactly when at least one emitter is in the list.
        /// </summary>
        public bool IsThereALaser()
        {
            if( this._laserList.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Passes straight through to the wheel manager without touching the laser.
        /// </summary>
        public void RestAWheel()
        {
            _wheelManager.RemoveWheel();
        }

        /// <summary>
        /// Requires a laser in the list; with an empty list the index throws.
        /// </summary>
        public int GetLaserBounds()
        {
            return _laserList[0]._amountBounds;
        }

        /// <summary>
        /// A point on or outside the laser's play bounds counts as blocked, as does any point
        /// inside or on the edge of a block box. The bounds come from laser 0, so a laser must
        /// exist; the corner reflection uses this to pick a free diagonal.
        /// </summary>
        private bool CheckPoint(Vector2 point)
        {
            bool pointIsFree = true;
            if(point.X <= _laserList[0]._minpos.X || point.X >= _laserList[0]._maxpos.X || point.Y <= _laserList[0]._minpos.Y || point.Y >= _laserList[0]._maxpos.Y)
            {
                return false;
            }
            for (int i = 0; i < _blockList.Count; i++)
            {
                if (point.X >= _blockList[i]._bbox.Min.X && point.X <= _blockList[i]._bbox.Max.X && point.Y >= _blockList[i]._bbox.Min.Y && point.Y <= _blockList[i]._bbox.Max.Y)
                {
                    pointIsFree = false;
                    break;
                }
            }
            return pointIsFree;
        }
    }
}
