/*
 * Shows a two-row grid of ten age miniatures and lets the player move a highlight across it with
 * the keyboard or a gamepad. Confirming an unlocked age writes its five-level range into GameData
 * and raises _IHaveSelectedAge, while B raises _IHaveBack instead. Rebuild reads the unlock flags
 * from the save data into both the miniature list and the zones array, and Update and Draw index
 * both by _selectedAge - 1. Update advances the timers, the fade-in alpha and the shared menu
 * animation frame, then handles input and sets the caption. Draw renders everything with that
 * alpha, and the owner polls the two public flags after each Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace LaserBreaker
{
    /// <summary>
    /// Keeps a 1-based _selectedAge in 1..10, laid out with ages 1 to 5 on the top row and 6 to 10
    /// below; every movement check keeps it inside that range.
    /// </summary>
    class SelectAge
    {
        SpriteBatch _sbatch;


        public bool _ImFinished;
        Texture2D _AButton, _BButton, _resalte;
        /// <summary>
        /// Rebuild fills this with exactly ten textures in age order, so index i is drawn as age i
        /// + 1.
        /// </summary>
        List<Texture2D> _agesImages = new List<Texture2D>();

        /// <summary>
        /// Milliseconds since the last cursor move; every move resets it to 0, and Update compares
        /// it against 200 to space out repeated moves while a key is held.
        /// </summary>
        double _elapsed;
        /// <summary>
        /// Milliseconds since the screen was created; once it reaches 1500 the back action is
        /// allowed, so B is ignored for the first 1.5 seconds.
        /// </summary>
        double _elapsedFMA;
        bool _PressButtonAllowed;
        bool _FirstMovementAllowed;

        Game _game;
        Texture2D _bpixel, _background;
        public bool _IHaveBack, _IHaveSelectedAge;

        /// <summary>
        /// gLastState holds the pad state from the previous frame and gstate the current one;
        /// comparing the two turns a held button into a single press.
        /// </summary>
        GamePadState gLastState, gstate;
        KeyboardState kLastState;

        /// <summary>
        /// One entry per age, true when that age is unlocked; a false entry blocks confirmation and
        /// makes the caption show ????.
        /// </summary>
        bool[] zones = new bool[10];

        #region Identation Variables

        /// <summary>
        /// Fade-in alpha for all foreground drawing; it starts at 1, rises by mFadeIncrementForBack
        /// on each step, and Draw clamps it to 0–255.
        /// </summary>
        int mAlphaValueForBack = 1,
            mFadeIncrementForBack = 3;
        /// <summary>
        /// Seconds until the first fade step; after that step Update resets the delay to 0.005 s.
        /// </summary>
        double mFadeDelayForBack = .035;


        #endregion

        string _Caption;

        int _selectedAge = 1;

        SoundEffect _beepFX, _confirmFX, _errorFX;

        List<Texture2D> _anim = new List<Texture2D>();

        #region ConstructorLoad
        /// <summary>
        /// Loads the button, highlight, background and sound assets, resets level data in GameData
        /// and builds the grid; background is the content name of the backdrop texture.
        /// </summary>
        public SelectAge(Game game, int gameMode, List<Texture2D> anim, Texture2D bpixel, string background)
        {
            _sbatch = new SpriteBatch(game.GraphicsDevice);
            _AButton = game.Content.Load<Texture2D>("Textures/Buttons/button_a");
            _BButton = game.Content.Load<Texture2D>("Textures/Buttons/button_b");
            _resalte = game.Content.Load<Texture2D>("Screens/guarri");
            _sbatch = new SpriteBatch(game.GraphicsDevice);

            _game = game;
            _anim = anim;
            _bpixel = bpixel;
            _background = game.Content.Load<Texture2D>(background);

            _beepFX = game.Content.Load<SoundEffect>("Sounds/FX/beep");
            _confirmFX = game.Content.Load<SoundEffect>("Sounds/FX/confirm");
            _errorFX = game.Content.Load<SoundEffect>("Sounds/FX/error");

            GameData.ResetLevels();

            Rebuild();

        }

        /// <summary>
        /// Rebuilds the miniature list and the unlock array from the save data's ten zone flags. A
        /// locked zone gets the shared locked texture and leaves its zones entry false. It ends by
        /// restarting the fade and clearing both result flags, so calling it also reopens the
        /// screen.
        /// </summary>
        public void Rebuild()
        {
            _agesImages.Clear();
            // A fresh array clears unlock marks left over from a previous build.
            zones = new bool[10];
            if (GameData.saveData.zone01Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/creation001"));
                zones[0] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone02Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/beginning001"));
                zones[1] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone03Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/origin001"));
                zones[2] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone04Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/incoming001"));
                zones[3] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone05Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/odissey001"));
                zones[4] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone06Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/humans001"));
                zones[5] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone07Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/gods001"));
                zones[6] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone08Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/demons001"));
                zones[7] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone09Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/virus001"));
                zones[8] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            if (GameData.saveData.zone10Unlocked)
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/extintion001"));
                zones[9] = true;
            }
            else
            {
                _agesImages.Add(_game.Content.Load<Texture2D>("Levels/Miniatures/notunlocked"));
            }

            AlfaValueReset();

        }

        /// <summary>
        /// Restores the fade to its starting values and clears the two result flags that the owner
        /// polls.
        /// </summary>
        void AlfaValueReset()
        {
            mAlphaValueForBack = 1;
            mFadeIncrementForBack = 3;
            mFadeDelayForBack = .035;
            _IHaveSelectedAge = false;
            _IHaveBack = false;
        }
        #endregion

        #region Update
        public void Update(GameTime gameTime)
        {
            // Advances the shared menu animation frame on each update. Past the last frame of
            // _anim it jumps back to frame 80 rather than 0, so _anim must hold more than 80
            // frames for Draw's index to stay valid.
            if (GameData.MainMenuIndexAnim < _anim.Count - 1)
            {
                GameData.MainMenuIndexAnim += 1;
            }
            else
            {
                GameData.MainMenuIndexAnim = 80;
            }

            #region Identation Update Code
            // The fade delay counts down in seconds, while the two timers below count in
            // milliseconds.
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;

            #endregion


            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            _elapsedFMA += gameTime.ElapsedGameTime.TotalMilliseconds;


            if (_elapsedFMA >= 1500)
            {
                _FirstMovementAllowed = true;
            }

            #region Identation Update

            // There is at most one fade step per frame. At 60 frames per second, after the first
            // 0.035 s the alpha gains 3 per frame and reaches the 255 clamp after about 85 frames,
            // roughly 1.4 s.
            if (mFadeDelayForBack <= 0)
            {
                mFadeDelayForBack = .005;
                mAlphaValueForBack = mAlphaValueForBack + mFadeIncrementForBack;
            }


            #endregion


            // Moves and the keyboard confirm need more than 200 ms since the last move; this flag
            // is recomputed every frame.
            if (_elapsed > 200)
            {
                _PressButtonAllowed = true;
            }
            else
            {
                _PressButtonAllowed = false;
            }




               

            KeyboardState kstate = Keyboard.GetState();

            // B acts on every frame it is held after the first 1.5 s, and it also sets
            // GameData.BuildNewMainMenu.
            if (kstate.IsKeyDown(Keys.B) && _FirstMovementAllowed)
            {
                _IHaveBack = true;
                GameData.BuildNewMainMenu = true;
            }



            // The keyboard confirm fires whenever A is held on an unlocked age, with no check of
            // the previous state. For example, age 3 gives Level (3 - 1) * 5 + 1 = 11 and
            // LastLevel 15, which is a five-level run.
            if (kstate.IsKeyDown(Keys.A) && _PressButtonAllowed && zones[_selectedAge-1])
            {
                _confirmFX.Play();
                GameData.Level = ((_selectedAge - 1) * 5) + 1;
                GameData.LevelAmount = 5;
                GameData.LastLevel = GameData.Level + 4;
                _IHaveSelectedAge = true;
            }
            else if(kstate.IsKeyDown(Keys.A) && !kLastState.IsKeyDown(Keys.A) && !zones[_selectedAge - 1])
            {
                _errorFX.Play();
            }
            // Down moves from the top row to the age directly below it, so 3 becomes 8; the bound
            // of 5 keeps the result within 6–10.
            if (kstate.IsKeyDown(Keys.Down) && _PressButtonAllowed && _selectedAge <= 5)
            {
                _selectedAge += 5;
                _elapsed = 0;
                _beepFX.Play();
            }

            // Up reverses this, taking 8 back to 3, and is allowed only from the bottom row.
            if (kstate.IsKeyDown(Keys.Up) && _PressButtonAllowed && _selectedAge <= 10 && _selectedAge >= 6)
            {
                _selectedAge -= 5;
                _elapsed = 0;
                _beepFX.Play();
            }


            // Right stops at the row ends 5 and 10, so it never wraps into the next row; Left
            // likewise stops at 1 and 6.
            if (kstate.IsKeyDown(Keys.Right) && _PressButtonAllowed && _selectedAge != 5 && _selectedAge != 10)
            {
                _selectedAge += 1;
                _elapsed = 0;
                _beepFX.Play();
            }

            if (kstate.IsKeyDown(Keys.Left) && _PressButtonAllowed && _selectedAge != 1 && _selectedAge != 6)
            {
                _selectedAge -= 1;
                _elapsed = 0;
                _beepFX.Play();
            }

            // kLastState is saved after the keyboard checks so the next frame compares against
            // this one. gLastState takes the old gstate before the new pad state is read, so it
            // holds the previous frame's pad.
            kLastState = kstate;
            gLastState = gstate;

            gstate = GamePad.GetState(GameData.activePlayer);


            if (gstate.IsButtonDown(Buttons.B) && _FirstMovementAllowed)
            {
                _IHaveBack = true;
                GameData.BuildNewMainMenu = true;
            }

            // The gamepad confirm needs a fresh press as well as the cooldown; unlike the keyboard
            // path, it plays no confirm sound.
            if(gstate.IsButtonDown(Buttons.A) && !gLastState.IsButtonDown(Buttons.A) && _PressButtonAllowed && zones[_selectedAge - 1])
            {
                GameData.Level = ((_selectedAge - 1) * 5) + 1;
                GameData.LevelAmount = 5;
                GameData.LastLevel = GameData.Level + 4;
                _IHaveSelectedAge = true;
            }
            else if (gstate.IsButtonDown(Buttons.A) && !gLastState.IsButtonDown(Buttons.A) && !zones[_selectedAge - 1])
            {
                _errorFX.Play();
            }

            // Thumbstick moves follow the same grid rules as the arrow keys, but they need a fresh
            // press and play no beep.
            if (gstate.IsButtonDown(Buttons.LeftThumbstickDown) && _PressButtonAllowed && _selectedAge <= 5 && !gLastState.IsButtonDown(Buttons.LeftThumbstickDown))
            {
                _selectedAge += 5;
                _elapsed = 0;
            }



            if (gstate.IsButtonDown(Buttons.LeftThumbstickUp) && _PressButtonAllowed && _selectedAge <= 10 && _selectedAge >= 6 && !gLastState.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                _selectedAge -= 5;
                _elapsed = 0;
            }


            if (gstate.IsButtonDown(Buttons.LeftThumbstickRight) && _PressButtonAllowed && _selectedAge != 5 && _selectedAge != 10 && !gLastState.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                _selectedAge += 1;
                _elapsed = 0;
            }

            if (gstate.IsButtonDown(Buttons.LeftThumbstickLeft) && _PressButtonAllowed && _selectedAge != 1 && _selectedAge != 6 && !gLastState.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                _selectedAge -= 1;
                _elapsed = 0;
            }
        
            #region Swtich
            // The caption is looked up after all movement so it matches the age Draw shows this
            // frame; a locked age shows ???? regardless of its number.
            if (zones[_selectedAge-1])
            {
                switch (_selectedAge)
                {

                    case 1:
                        _Caption = "CREATION";
                        break;
                    case 2:
                        _Caption = "BEGINNING";
                        break;
                    case 3:
                        _Caption = "ORIGIN";
                        break;
                    case 4:
                        _Caption = "INCOMING";
                        break;
                    case 5:
                        _Caption = "ODYSSEY";
                        break;

                    case 6:
                        _Caption = "HUMANS";
                        break;

                    case 7:
                        _Caption = "GODS";
                        break;

                    case 8:
                        _Caption = "DEMONS";
                        break;

                    case 9:
                        _Caption = "VIRUS";
                        break;

                    case 10:
                        _Caption = "EXTINCTION";
                        break;

                    default:
                        break;

                }
            }
            else
            {
                _Caption = "????";
            }

            #endregion
        }

        #endregion

        #region Draw
        public void Draw(GameTime gameTime)
        {




            _sbatch.Begin();

            _sbatch.Draw(_background, Vector2.Zero, Color.White);


            // Draws the animation frame chosen in Update, then darkens the whole screen with a 30%
            // black overlay.
            _sbatch.Draw(_anim[GameData.MainMenuIndexAnim], new Vector2(632, 76), Color.White);
            _sbatch.Draw(_bpixel, new Rectangle(0, 0, GameSettings.Width, GameSettings.Height), new Color(0, 0, 0, .3f));
            // aumentax starts at -1 so that the first loop increment puts column 0 at x = 80.
            int aumentay = 0, aumentax = -1;

            // Each text is drawn twice: first a grey copy 2 px right and 2 px down, then the white
            // copy on top, which gives a drop shadow.
            _sbatch.DrawString(GlobalResources.Texts_40p, _selectedAge + ": " + _Caption, new Vector2(262, 132), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_40p, "AGE ", new Vector2(117, 132), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_40p, _selectedAge + ": " + _Caption, new Vector2(260, 130), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_40p, "AGE ", new Vector2(115, 130), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            // Lays out the ten miniatures as two rows of five 216×108 cells spaced 230 px apart.
            // For example, at i = 7 aumentax was reset to 0 at i = 5 and is now 2, giving x = 2 *
            // 230 + 80 = 540 and y = 300 + 150 = 450.
            for (int i = 0; i < _agesImages.Count; i++)
            {
                aumentax += 1;
                if (i == 5)
                {
                    aumentay = 150;
                    aumentax = 0;
                }

                // The highlight is drawn before the miniature and 10 px up and left of it, so it
                // frames the cell from behind.
                if (i + 1 == _selectedAge)
                {
                    _sbatch.Draw(_resalte, new Vector2(aumentax * 230 + 70, 290 + aumentay), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                }

                _sbatch.Draw(_agesImages[i], new Rectangle(aumentax * 230 + 80, 300 + aumentay, 216, 108), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                // Every cell except the selected one gets a 50% black overlay, which leaves the
                // selection brightest.
                if (i + 1 != _selectedAge)
                {
                    _sbatch.Draw(_bpixel, new Rectangle(aumentax * 230 + 80, 300 + aumentay, 216, 108), new Color(0, 0, 0, .5f));
                }
            }


            _sbatch.Draw(_AButton, new Rectangle(85, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.StartTraining, new Vector2(152, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.StartTraining, new Vector2(150, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            _sbatch.Draw(_BButton, new Rectangle(350, 600, 45, 45), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(417, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.BackToMainMenu, new Vector2(415, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            _sbatch.End();
        }
        #endregion

    }
}
