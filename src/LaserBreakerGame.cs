/*
 * Runs the game's frame loop. Until a storage device has been chosen and the platform guide is
 * closed, Update only asks for a device, and the device callback then loads or creates the save
 * data. After that it shows a logo screen, then a press-start screen, then the main menu. It turns
 * the menu's chosen option into one active screen (single player, multiplayer, max scores, credits
 * or options), which is created once, updated each frame while its GameData flag is set, and
 * dropped when that flag clears. Draw follows the same flags, and every screen built here gets the
 * same preloaded menu animation frames.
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
using LaserBreaker.Utils;
using LaserBreaker.GameModes;
using System.Xml.Serialization;

namespace LaserBreaker
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class LaserBreakerGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// _screen is the opening logo screen; once its _ImFinished is set it is neither updated
        /// nor drawn again.
        /// </summary>
        StandarScreen _screen;
        /// <summary>
        /// _PScreen is the press-start screen; it is rebuilt together with the main menu and
        /// receives the same gamer list that multiplayer setup fills.
        /// </summary>
        PressStarScreen _PScreen;

        public int Height;
        public int Width;

        /// <summary>
        /// Each mode or screen field below is null while inactive; Update creates it when the menu
        /// option selects it and sets it back to null once the matching GameData flag is false.
        /// </summary>
        SinglePlayerMode _singlePlayerMode;
        MultiPlayerMode _multiPlayerMode;
        MaxScoresScreen _maxScores;
        CreditsScreen _creditsScreen;
        OptionScreen _optionScreen;

        Menu _MainMenu;

        #region aux
        /// <summary>
        /// TiraPalante is recomputed at the start of every Update: it is true only when save
        /// storage is ready and the guide is not visible, and it gates all menu and game logic.
        /// </summary>
        bool TiraPalante = false;
        string[] options = new string[6];
        /// <summary>
        /// Frames of the logo animation, loaded once in Initialize and handed to every screen and
        /// mode built in this class.
        /// </summary>
        List<Texture2D> _mainMenuAnim = new List<Texture2D>();

        /// <summary>
        /// SelectDeviceRequest keeps Update from opening the storage selector again while a request
        /// is pending; it goes back to true when opening the selector throws or the callback gets
        /// no usable device.
        /// </summary>
        bool SelectDeviceRequest = true;

        /// <summary>
        /// gamer and profile are filled in parallel when multiplayer starts: a gamer appended to
        /// gamer has its profile at the same index in profile.
        /// </summary>
        List<SignedInGamer> gamer = new List<SignedInGamer>();
        List<GamerProfile> profile = new List<GamerProfile>();
        #endregion
        public LaserBreakerGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Height = GameSettings.Height;
            Width = GameSettings.Width;

        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Picks the language index from the system culture before anything reads
            // GameData.LanguageDefault, including the storage callback that runs later from
            // Update.
            SetDashboardsParams();

            GameData.Init(Content);
            // The GamerServicesComponent is added before base.Initialize so it is initialized with
            // the other components; the Guide and Gamer calls in Update rely on gamer services.
            Components.Add(new GamerServicesComponent(this));
            graphics.PreferredBackBufferHeight = Height;
            graphics.PreferredBackBufferWidth = Width;
            graphics.ApplyChanges();

            // Loads 120 animation frames by zero-padded number: i = 0 gives "logoanim0001" and i =
            // 119 gives "logoanim0120".
            for (int i = 0; i < 120; i++)
            {
                _mainMenuAnim.Add(this.Content.Load<Texture2D>("MainMenu/Anim/logoanim" + (i + 1).ToString().PadLeft(4, '0')));
            }
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            GlobalResources.LoadResources(this);

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            _screen = new StandarScreen(this, "Screens/logo1");
            // The press-start screen gets the same animation list and gamer list objects that are
            // later used for multiplayer.
            _PScreen = new PressStarScreen(this, "MainMenu/Back/INTROpng", _mainMenuAnim, gamer);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Logic runs only once storage is ready and no guide overlay is on screen; otherwise
            // the frame is spent asking for a storage device.
            if (GameData.CanILoadSave && !Guide.IsVisible)
            {
                TiraPalante = true;
            }
            else
            {
                TiraPalante = false;
            }

            if (!TiraPalante)
            {
                // The selector is opened only when no device is ready, no guide is showing and no
                // earlier request is pending. SelectDeviceRequest is cleared first so a request in
                // flight is not repeated on the next frame, and it is restored if opening the
                // selector throws.
                if (!GameData.CanILoadSave && !Guide.IsVisible && SelectDeviceRequest)
                {
                    try
                    {
                        SelectDeviceRequest = false;
                        Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, GameData.device);
                    }
                    catch { SelectDeviceRequest = true; }
                }
                // base.Update is called here or at the end of the other branch, never both,
                // because TiraPalante does not change between the two checks.
                base.Update(gameTime);
            }

            if (TiraPalante)
            {
                // Profile and trial-unlock checks run every frame before any screen logic, so
                // screens see the current gamertag and unlocked zones.
                CheckForProfileChange();
                CheckForUnlockedGame();

                #region logic
                if (!_screen._ImFinished) { _screen.Update(gameTime); }
                // While not playing, the press-start screen runs until
                // GameData.HidePressStartScreen is set. Any existing menu is dropped here, so the
                // option checks below do nothing while the press-start screen is up.
                if (!GameData.AmIPlaying && !GameData.HidePressStartScreen)
                {
                    if (_MainMenu != null) { _MainMenu = null; }
                    _PScreen.Update(gameTime);
                }
                if (!GameData.AmIPlaying && GameData.HidePressStartScreen)
                {

                    // A rebuild unloads GlobalContentManager's content and replaces both the menu
                    // and the press-start screen, then clears the flag so this happens once per
                    // request.
                    if (GameData.BuildNewMainMenu)
                    {
                        GameData.GlobalContentManager.Unload();
                        _MainMenu = new Menu(this, "MainMenu/Back/INTROpng", options, _mainMenuAnim);
                        _PScreen = new PressStarScreen(this, "MainMenu/Back/INTROpng", _mainMenuAnim, gamer);
                        GameData.BuildNewMainMenu = false;
                    }
                    if (!GameData.AmIPlaying) { _MainMenu.Update(gameTime); }
                }
                    #region conditionals
                if (_MainMenu != null)
                {
                    // Arcade, Panic and Training all start the same SinglePlayerMode, which
                    // receives the option value to tell them apart.
                    if ((_MainMenu.GiveOption() == (int)GameData.GameMode.Arcade) || (_MainMenu.GiveOption() == (int)GameData.GameMode.Panic) || (_MainMenu.GiveOption() == (int)GameData.GameMode.Training))
                    {
                        if (_singlePlayerMode == null)
                        {
                            // Single player needs a gamer signed in at GameData.activePlayer. If
                            // none is, the sign-in guide is shown; while still no one is signed
                            // in, the flags are reset and BuildNewMainMenu asks for a fresh menu,
                            // which undoes the choice.
                            if (Gamer.SignedInGamers[GameData.activePlayer] == null)
                            {
                                if (!Guide.IsVisible) { Guide.ShowSignIn(2, true); }
                                if (Gamer.SignedInGamers[GameData.activePlayer] == null)
                                {
                                    GameData.AmIPlayingSingle = false;
                                    GameData.AmIPlaying = false;
                                    GameData.BuildNewMainMenu = true;
                                }
                            }
                            else
                            {
                                GameData.AmIPlayingSingle = true;
                                GameData.AmIPlaying = true;
                                _singlePlayerMode = new SinglePlayerMode(this, _MainMenu.GiveOption(), _mainMenuAnim, "MainMenu/Back/INTROpng");
                            }
                        }
                    }
                    // While AmIPlayingSingle stays true the mode is updated each frame; once it is
                    // false the instance is released, so the next selection creates a new one.
                    if (GameData.AmIPlayingSingle)
                    {
                        _singlePlayerMode.Update(gameTime);
                    }
                    else { _singlePlayerMode = null; }

                    if (_MainMenu.GiveOption() == (int)GameData.GameMode.Multiplayer && _multiPlayerMode == null)
                    {

                        // Multiplayer needs at least two signed-in gamers and is handled like
                        // single player: show sign-in, and if there are still fewer than two,
                        // return to a freshly built menu.
                        if (Gamer.SignedInGamers.Count < 2)
                        {
                            if (!Guide.IsVisible) { Guide.ShowSignIn(2, true); }
                            if (Gamer.SignedInGamers.Count < 2)
                            {
                                GameData.AmIPlayingMulti = false;
                                GameData.AmIPlaying = false;
                                GameData.BuildNewMainMenu = true;
                            }
                        }
                        else
                        {
                            // Only the gamer at index 1 is appended, together with its profile,
                            // before the mode is built from both lists.
                            gamer.Add(Gamer.SignedInGamers[1]);
                            profile.Add(gamer[gamer.Count - 1].GetProfile());

                            GameData.AmIPlayingMulti = true;
                            GameData.AmIPlaying = true;
                            _multiPlayerMode = new MultiPlayerMode(this, profile, gamer, _mainMenuAnim, "MainMenu/Back/INTROpng");
                        }
                    }
                    if (GameData.AmIPlayingMulti)
                    {
                        _multiPlayerMode.Update(gameTime);
                    }
                    else { _multiPlayerMode = null; }


                    // Options 2, 3 and 4 open max scores, credits and options. Each sets
                    // AmIPlaying, so the menu stops updating and drawing while that screen is up.
                    if (_MainMenu.GiveOption() == 2 && _maxScores == null)
                    {
                        GameData.AmISeeingMaxScores = true;
                        GameData.AmIPlaying = true;
                        _maxScores = new MaxScoresScreen(this, "MainMenu/Back/INTROpng", _mainMenuAnim);                    
                    }
                    if (GameData.AmISeeingMaxScores)
                    {
                        _maxScores.Update(gameTime);
                    }
                    else { _maxScores = null; }


                    if (_MainMenu.GiveOption() == 3 && _creditsScreen == null)
                    {
                        GameData.AmISeeingCredits = true;
                        GameData.AmIPlaying = true;
                        _creditsScreen = new CreditsScreen(this, "MainMenu/Back/INTROpng", _mainMenuAnim);
                    }
                    if (GameData.AmISeeingCredits)
                    {
                        _creditsScreen.Update(gameTime);
                    }
                    else { _creditsScreen = null; }


                    if (_MainMenu.GiveOption() == 4 && _optionScreen == null)
                    {
                        GameData.AmIConfiguringOptions = true;
                        GameData.AmIPlaying = true;
                        _optionScreen = new OptionScreen(this, "MainMenu/Back/INTROpng", _mainMenuAnim);
                    }
                    // Option 5 ends the game.
                    if (_MainMenu.GiveOption() == 5)
                    {
                        this.Exit();
                    }

                    if (GameData.AmIConfiguringOptions)
                    {
                        _optionScreen.Update(gameTime);
                    }
                    else { _optionScreen = null; }


                    #endregion
                }
                #endregion 
                base.Update(gameTime);
            }
        }


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Every screen below draws inside this single SpriteBatch Begin/End pair.
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            // Until the logo screen finishes, it is the only one of the logo, press-start, menu
            // and single-player screens that is drawn.
            if (!_screen._ImFinished) { _screen.Draw(gameTime); }
            else
            {
                if (!GameData.AmIPlaying)
                {
                    // The menu is skipped while a rebuild is pending, since Update replaces
                    // _MainMenu only when it handles BuildNewMainMenu.
                    if (!GameData.HidePressStartScreen) { if (_PScreen != null) { _PScreen.Draw(gameTime); } }
                    else { if (!GameData.BuildNewMainMenu) { _MainMenu.Draw(gameTime); } }
                }
                else if (GameData.AmIPlayingSingle) { _singlePlayerMode.Draw(gameTime); }

            }
            // These four screens are drawn whenever their flags are set, whatever the state of the
            // logo screen.
            if (GameData.AmIPlayingMulti) { _multiPlayerMode.Draw(gameTime); }
            if (GameData.AmISeeingMaxScores) { _maxScores.Draw(gameTime); }
            if (GameData.AmISeeingCredits) { _creditsScreen.Draw(gameTime); }
            if (GameData.AmIConfiguringOptions) { _optionScreen.Draw(gameTime); }            
            spriteBatch.End();

            base.Draw(gameTime);

        }

        /// <summary>
        /// Runs when the storage selector closes. It stores the chosen device and enables loading
        /// and saving only for a connected device; otherwise it re-arms SelectDeviceRequest so
        /// Update asks again.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {
            GameData.device = Guide.EndShowStorageDeviceSelector(result);

            if (GameData.device != null && GameData.device.IsConnected)
            {
                GameData.CanILoadSave = true;
            }
            else { SelectDeviceRequest = true; }


            // With no save file, defaults are written: empty score tables, difficulty 1, no
            // vibration, the culture's default language and only zone 1 unlocked. Save is followed
            // by Load so GameData is filled from the stored file, as on a normal start.
            if (!SaveGameClass.IsSaveGame())
            {
                GameData.saveData.maxScores = new List<MaxScoreStruct>();
                GameData.saveData.maxScoresSurvival = new List<MaxScoreStruct>();

                GameData.saveData.Difficulty = 1;
                GameData.SetDifficulty(1);
                GameData.saveData.Vibration = false;
                IngameTexts.SetLanguage(this, GameData.LanguageDefault);

                GameData.saveData.zone01Unlocked = true;
                GameData.saveData.zone02Unlocked = false;
                GameData.saveData.zone03Unlocked = false;
                GameData.saveData.zone04Unlocked = false;
                GameData.saveData.zone05Unlocked = false;
                GameData.saveData.zone06Unlocked = false;
                GameData.saveData.zone07Unlocked = false;
                GameData.saveData.zone08Unlocked = false;
                GameData.saveData.zone09Unlocked = false;
                GameData.saveData.zone10Unlocked = false;

                SaveGameClass.Save();

                SaveGameClass.Load(this); //para que se cargue en el game data


            }
            else
            {
                SaveGameClass.Load(this);
                
            }
        }

        private void CheckForProfileChange()
        {
            // Compares the cached gamer with whoever is signed in at activePlayer. On sign-out the
            // cached gamer is not cleared, so the mismatch repeats every frame, and the "Guest"
            // check keeps the default picture from being reloaded each time.
            if (GameData.OnePlayerGamer != Gamer.SignedInGamers[GameData.activePlayer])
            {
                if (Gamer.SignedInGamers[GameData.activePlayer] == null)
                {
                    if (GameData.gamertag != "Guest")
                    {
                        GameData.gamertag = "Guest";
                        GameData.gamertagImage = Content.Load<Texture2D>("Textures/default");
                    }
                }
                else                
                {
                    // A newly signed-in gamer becomes the cached gamer and supplies the gamertag
                    // and the picture from its profile.
                    GameData.OnePlayerGamer = Gamer.SignedInGamers[GameData.activePlayer];
                    GameData.ActiveProfile = GameData.OnePlayerGamer.GetProfile();                
                    GameData.gamertagImage = GameData.ActiveProfile.GamerPicture;
                    GameData.gamertag = GameData.OnePlayerGamer.Gamertag;
                }
            }
        }

        private void SetDashboardsParams()
        {
            // Maps the exact culture name to a language index, written both to
            // GameData.LanguageDefault and to the save data: es-ES gives 1, it-IT 2 and fr-FR 3,
            // and anything else, even es-MX or fr-CA, gives 0.
            switch (System.Globalization.CultureInfo.CurrentCulture.ToString())
            {
                case "es-ES": //spanish
                    GameData.LanguageDefault = 1;
                    GameData.saveData.DefaultLanguage = 1;
                    break;
                case "it-IT": //italian
                    GameData.LanguageDefault = 2;
                    GameData.saveData.DefaultLanguage = 2;
                    break;
                case "fr-FR": //french
                    GameData.LanguageDefault = 3;
                    GameData.saveData.DefaultLanguage = 3;
                    break;

                default:
                    GameData.LanguageDefault = 0;
                    GameData.saveData.DefaultLanguage = 0;
                    break;


            }
        }

        private void CheckForUnlockedGame()
        {
            // Runs once after the game leaves trial mode while the demo flag is still set.
            // Clearing IsDemo stops repeats, the trial layout (only zone 3, as Load sets it in
            // trial mode) is switched to zone 1, the age selection screen is rebuilt if it exists,
            // and the levels are reset.
            if (GameData.IsDemo && !Guide.IsTrialMode)
            {
                GameData.IsDemo = false;

                GameData.saveData.zone03Unlocked = false;
                GameData.saveData.zone01Unlocked = true;
                if (_MainMenu != null)
                {
                    if (_MainMenu._selectAgeScreen != null)
                    {
                        _MainMenu._selectAgeScreen.Rebuild();
                    }
                }
                GameData.ResetLevels();
            }
        }
        
    


    }
}
