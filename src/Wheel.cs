/*
 * Two sprite components share this file. Wheel is a player's launcher at the bottom of the screen:
 * the left stick slides it 3 px per update between two limits, the right stick turns its cannon
 * within about ±1.2 radians, and its body plays an 80-frame sprite sheet. Block is an animated
 * sprite that can move back and forth between two points, bouncing when it passes either end. Both
 * load textures through GameData.GlobalContentManager, so GameData.Init must run first. Each owns
 * a SpriteBatch and wraps every draw call in its own Begin and End, and DrawShadow repeats the
 * sprite 7 px lower-right in 70% black.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LaserBreaker
{
    class Wheel : DrawableGameComponent
    {
        #region Fields
        SpriteBatch _spriteBatch;

        Texture2D _image;
        Texture2D _cannon;

        /// <summary>
        /// Drawn with origin (41, 41), half of an 82 px frame, so X and Y are the centre of the
        /// wheel, not its corner.
        /// </summary>
        public Rectangle _area;
        public Rectangle _areaCannon;

        /// <summary>
        /// With no offset the limits are 146 and 504. They are compared against _area.X.
        /// </summary>
        Vector2 _minpos;
        Vector2 _maxpos;

        public float _rotation;
        public float _circle = MathHelper.TwoPi;
        public bool _active;
        public bool _visible;

        public PlayerIndex _playerController;
        /// <summary>
        /// Shifts every position horizontally; 0 selects activePlayer as controller, and any other
        /// value selects activePlayer2.
        /// </summary>
        public int _desplazamiento;

        // Frames
        Point frameSize = new Point(82, 82);
        Point currentFrame = new Point(0, 0);
        Point sheetSize = new Point(5, 16);
        #endregion


        #region Constructors
        public Wheel(Game game, bool active, bool visible, int desplazamiento)
            : base(game)
        {
            _image = GameData.GlobalContentManager.Load<Texture2D>("Textures/Blocks/shooter");
            _cannon = GameData.GlobalContentManager.Load<Texture2D>("Textures/Blocks/canon0001");
            _desplazamiento = desplazamiento;


            _area = new Rectangle(322 + desplazamiento, 620, 82, 82);
            // Starts at the wheel's position with the cannon texture's own size. Draw rotates it
            // around the texture centre, so X and Y are also its centre.
            _areaCannon = new Rectangle(322 + desplazamiento, 620, _cannon.Width, _cannon.Height);

            _spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);

            _minpos = new Vector2((105 + desplazamiento + 41), 620F);
            _maxpos = new Vector2((545 + desplazamiento - 41), 620F);

            _active = active;
            _visible = visible;

            if (desplazamiento == 0)
            {
                _playerController = GameData.activePlayer;
            }
            else
            {
                _playerController = GameData.activePlayer2;
            }
        }
        #endregion

        #region Methods
        public override void Update(GameTime gametime)
        {

            if (_visible)
            {

                
                #region Frames Animación
                // Steps one column per update and moves down a row after the fifth column. After
                // 80 updates it wraps to frame (0, 0).
                currentFrame.X++;
                if (currentFrame.X >= sheetSize.X)
                {
                    currentFrame.X = 0;
                    currentFrame.Y++;
                    if (currentFrame.Y >= sheetSize.Y)
                        currentFrame.Y = 0;
                }
                #endregion

                // The limit is tested before the 3 px step, so the wheel can pass it by up to 2
                // px. Moving left from 322 with no offset, it stops at 145.
                GamePadState gamepad = GamePad.GetState(_playerController);
                // Validar si el cursor sobrepasa los limites del trayecto

                if (gamepad.IsButtonDown(Buttons.LeftThumbstickLeft) && this._area.X > this._minpos.X)
                {
                    // Move left
                    this._areaCannon.X -= 3;
                    this._area.X -= 3;
                }


                if (gamepad.IsButtonDown(Buttons.LeftThumbstickRight) && this._area.X < this._maxpos.X)
                {
                    // Move right
                    this._areaCannon.X += 3;
                    this._area.X += 3;
                }

                if (gamepad.IsButtonDown(Buttons.RightThumbstickLeft) || gamepad.IsButtonDown(Buttons.RightThumbstickRight))
                {
                    // The right stick's X lies between -1 and 1, so the cannon turns at most 0.04
                    // radians per update. Because the bound is tested before adding, the angle can
                    // reach just past ±1.2, up to about ±1.24.
                    float movimiento = (gamepad.ThumbSticks.Right.X / 25);

                    if (movimiento < 0 && this._rotation > -1.2f)
                        this._rotation += movimiento;

                    if (movimiento > 0 && this._rotation < 1.2f)
                        this._rotation += movimiento;
                }
            }
        }

        public override void Draw(GameTime gametime)
        {
            _spriteBatch.Begin();
            if (_visible)
            {
                // The cannon is drawn first, so the wheel's body covers its base.
                _spriteBatch.Draw(_cannon, _areaCannon, null, Color.White, _rotation, new Vector2(_cannon.Width / 2, _cannon.Height / 2), SpriteEffects.None, 0f);

                _spriteBatch.Draw(_image, _area, new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), Color.White, 0f, new Vector2(41, 41), SpriteEffects.None, 0f);
            }
            _spriteBatch.End();
        }

        public void DrawShadow(GameTime gametime)
        {
            _spriteBatch.Begin();
            if (_visible)
            {
                // The shadow uses the same rotation and frame as the sprite, offset 7 px, so it
                // follows both movement and animation.
                _spriteBatch.Draw(_cannon, new Rectangle(_areaCannon.X + 7, _areaCannon.Y + 7, _areaCannon.Width, _areaCannon.Height), null, new Color(0, 0, 0, 0.7f), _rotation, new Vector2(_cannon.Width / 2, _cannon.Height / 2), SpriteEffects.None, 0f);

                _spriteBatch.Draw(_image, new Rectangle(_area.X + 7, _area.Y + 7, _area.Width, _area.Height), new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), new Color(0, 0, 0, 0.7f), 0f, new Vector2(41, 41), SpriteEffects.None, 0f);
            }
            _spriteBatch.End();
        }
        #endregion
    }


    /// <summary>
    /// Built from a position, a movement vector that sets its travel range, a speed and a sprite
    /// sheet. Its bounding box is rebuilt on each update from the drawn rectangle.
    /// </summary>
    class Block : DrawableGameComponent
    {
        #region Fields
        Texture2D _image;
        public Rectangle _area;

        SpriteBatch _spriteBatch;

        Vector2 _speed;
        Vector2 _posMax;
        Vector2 _posMin;
        public BoundingBox _bbox;
        public Color _blockColor;

        // Frames
        Point frameSize;
        Point currentFrame = new Point(0, 0);
        Point sheetSize;

        public bool IsAMobileBlock;
        /// <summary>
        /// Set to false on any update in which the block reverses at an end of its range.
        /// </summary>
        public bool IsInMovement = true;

        public bool _isGoal;
        #endregion

        #region Constructors
        public Block(Game game, string asset, int x, int y, Vector2 movement, bool isgoal, float speed, Point _sheetSize, Point _frameSize)
            : base(game)
        {
            sheetSize = _sheetSize;
            frameSize = _frameSize;

            _image = GameData.GlobalContentManager.Load<Texture2D>(asset);
            _area = new Rectangle(x, y, frameSize.X, frameSize.Y);

            _spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);


            // The same speed is used on every axis the movement vector touches. For example,
            // movement (100, 0) and speed 2 give _speed (2, 0).
            if (movement != Vector2.Zero)
            {
                if (movement.X != 0)
                    this._speed.X = speed;
                if (movement.Y != 0)
                    this._speed.Y = speed;
                IsAMobileBlock = true;
            }
            else
            {
                this._speed = Vector2.Zero;
            }

            // The range is ordered so _posMin holds the smaller end. Movement (-100, 0) from x =
            // 300 gives a range from 200 to 300.
            if (movement.X < 0 || movement.Y < 0)
            {
                this._posMax = new Vector2(x, y);
                this._posMin = new Vector2(x, y) + movement;
            }
            else
            {
                this._posMax = new Vector2(x, y) + movement;
                this._posMin = new Vector2(x, y);
            }

            this._isGoal = isgoal;

            // Color dependiendo del block
            if (asset.Contains("bb"))
            { this._blockColor = Color.Blue; }
            // These checks run in order, so a later match overwrites an earlier one. If no
            // substring matches, _blockColor stays default(Color), which is all zero.
            if (asset.Contains("black"))
            { this._blockColor = Color.Black; }
            if (asset.Contains("target"))
            { this._blockColor = Color.White; }
            if (asset.Contains("bg"))
            { this._blockColor = Color.Green; }

            if (asset.Contains("br"))
            { this._blockColor = Color.Red; }
            if (asset.Contains("by"))
            { this._blockColor = Color.Yellow; }


        }
        #endregion

        #region Methods

        public override void Update(GameTime gameTime)
        {
            // Rebuilt before this update's move, so it describes the position the block had at the
            // start of the update.
            this._bbox = new BoundingBox(new Vector3(_area.X, _area.Y, 0), new Vector3(_area.X + _area.Width, _area.Y + _area.Height, 0));
            if (_posMax != _posMin)
            {
                // Only one axis can reverse per update, and X is checked first. The step is still
                // applied after reversing. With a maximum of 200 and speed 2, the block goes 200,
                // 202, reverses, then 200.
                if (_area.X > _posMax.X || _area.X < _posMin.X)
                {
                    this._speed.X = -this._speed.X;
                    IsInMovement = false;
                }
                else if (_area.Y > _posMax.Y || _area.Y < _posMin.Y)
                {
                    this._speed.Y = -this._speed.Y;
                    IsInMovement = false;
                }
                else
                    IsInMovement = true;

                // The cast truncates, so a speed of 1.5 moves 1 px per update and a speed below 1
                // never moves the block.
                _area.X += (int)_speed.X;
                _area.Y += (int)_speed.Y;
            }

            #region Frames
            // The sheet advances one frame per update, row by row, and wraps back to (0, 0).
            currentFrame.X++;
            if (currentFrame.X >= sheetSize.X)
            {
                currentFrame.X = 0;
                currentFrame.Y++;
                if (currentFrame.Y >= sheetSize.Y)
                    currentFrame.Y = 0;
                

            }
            #endregion

        }


        // Normal draw
        public override void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin();
            _spriteBatch.Draw(_image, _area, new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), Color.White);
            _spriteBatch.End();
        }


        public void DrawShadow(GameTime gameTime)
        {
            _spriteBatch.Begin();
            _spriteBatch.Draw(_image, new Rectangle(_area.X + 7, _area.Y + 7, _area.Width, _area.Height), new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), new Color(0, 0, 0, 0.7f));
            _spriteBatch.End();
        }

        /// <summary>
        /// The alpha is passed straight to the Color constructor, with no clamping here.
        /// </summary>
        public void DrawWithAlfa(GameTime gameTime, float alfa)
        {

            _spriteBatch.Begin();
            _spriteBatch.Draw(_image, _area, new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), new Color(255, 255, 255, alfa));
            _spriteBatch.End();
        }

        /// <summary>
        /// Expects alpha on a 0 to 255 scale. It is clamped before the byte cast so larger or
        /// negative values don't wrap.
        /// </summary>
        public void DrawWithFade(GameTime gameTime, float AlphaValue)
        {

            _spriteBatch.Begin();
            _spriteBatch.Draw(_image, _area, new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(AlphaValue, 0, 255)));
            _spriteBatch.End();
        }
        #endregion
    }
}
