/*
 * Static store of state shared by every screen: storage device, save data, player indices and
 * gamer profiles, scores, level range, difficulty values and boolean flags. The flags tell which
 * screen is active and when a menu must be rebuilt. Screens change screen by setting these flags;
 * CreditsScreen and MultiPlayerMode, for example, clear their own flag and set BuildNewMainMenu.
 * Init must run before any Wheel or Block is built, because they load textures through
 * GlobalContentManager. SetDifficulty and ResetLevels derive lives, laser speed and the level
 * range from the difficulty and trial status.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace LaserBreaker
{
    public static class GameData
    {
        /// <summary>
        /// Created in Init from the game's service provider with root "Content". Until Init runs
        /// this is null.
        /// </summary>
        public static ContentManager GlobalContentManager;

        #region Level
        public static StorageDevice device;
        public static PlayerIndex activePlayer;
        public static PlayerIndex activePlayer2;
        public static PlayerIndex playerWhoRulesInPause;
        public static SaveGame saveData;
        public static Texture2D gamertagImage;
        public static string gamertag;

        // for levels manager and navigation
        public static int LastLevel = 50;
        /// <summary>
        /// ResetLevels rewrites LastLevel, LevelAmount and Level together, depending on trial mode.
        /// </summary>
        public static int LevelAmount = 50;
        public static int Level = 1;

        // scoring and level names manager
        public static double ScoreP1 = 0;
        public static double ScoreP2 = 0;

        public static SignedInGamer OnePlayerGamer = null;
        public static SignedInGamer TwoPlayerGamer = null;

        public static GamerProfile ActiveProfile = null;

        #region Game State

        public static bool AmIPlayingSingle = false;
        public static bool AmIPlayingMulti = false;

        /// <summary>
        /// Screens clear these flags and set BuildNewMainMenu when returning to the menu.
        /// </summary>
        public static bool AmIPlaying = false;
        public static bool AmISeeingMaxScores = false;
        public static bool AmISeeingCredits = false;
        public static bool AmIConfiguringOptions = false;
        public static bool UpdateTime = false;
        public static bool HidePressStartScreen = false;

        // Update Main Menu
        public static bool BuildNewMainMenu = true;
        public static bool BuildANewPressStartScreen = false;
        #endregion
        #region Various

        public static bool ImportantNoticeShown = false;

        // Control the time between the levels selection
        public static double elapsedTime = 0;
        /// <summary>
        /// Expected to be 0, 1 or 2 when passed to SetDifficulty.
        /// </summary>
        public static int Difficulty;
        public static int LaserSpeed;

        /// <summary>
        /// Being static, the current frame persists across screens that share the animation;
        /// CreditsScreen advances it on each Update.
        /// </summary>
        public static int MainMenuIndexAnim = 0;
        public static int Lives;
        public static int LivesP2;


        // MaxTime 99.99 seconds
        public static double MaxTime = 99.99f;

        public static bool RestarMusicInMenu = false;

        public static bool Player2Asigned = false;

        // Esta variable es necesaria debido a que cuando
        // el jugador alcanza toda la puntuación de una pantalla,
        // esa reloaded desde 0.
        public static bool LoadNewLevelForMultiplayer = false;

        public static bool CanILoadSave = false;

        public static bool PlayingTraining = false;

        public static bool isPausePlayer = false;
        public static bool isPauseGuide = false;
        public static bool isPause = false;
        public static bool MediaPlayerPausedByPauseMenu = false;

        public static bool ResetLevel = false;

        public static bool IsDemo;

        // 0=inglés 1=español 2=italiano 3=francés
        public static int LanguageDefault = 0;

        public static bool Vibration = false;

        public static bool PauseEnabled = true;

        public static int PlayerWhoHasLostALife = 99;
        #endregion
        #endregion

        // Modos de juego: 0 arcade, 1 multijugador y 7 training cuentan el tiempo hacia arriba, 9 panic hacia abajo
        public enum GameMode
        {
            /// <summary>
            /// These values are passed as plain ints; MultiPlayerMode, for example, casts
            /// Multiplayer to 1 for LevelManager.
            /// </summary>
            Arcade = 0,
            Multiplayer = 1,
            Training = 7,
            Panic = 9
        }

        /// <summary>
        /// Builds a separate content manager sharing the game's services. It also marks zone 01
        /// unlocked in saveData and records trial status.
        /// </summary>
        public static void Init(ContentManager GameContentManager)
        {

            GlobalContentManager = new ContentManager(GameContentManager.ServiceProvider);
            GlobalContentManager.RootDirectory = "Content";


            // Unlock zone 01 by default
            saveData.zone01Unlocked = true;
            

            MediaPlayer.Volume = 150;


            // Determinar si se trata de la demo o no
            if (Guide.IsTrialMode)
            {
                // IsDemo is a snapshot of trial status taken when Init runs; nothing in this class
                // updates it later.
                IsDemo = true;
            }
            else
            {
                IsDemo = false;
            }

        }
        

        /// <summary>
        /// Clears scores and every pause flag for a new game.
        /// </summary>
        public static void Reset()
        {
            ScoreP1 = 0;
            ScoreP2 = 0;
            UpdateTime = false;
            isPausePlayer = false;
            isPauseGuide = false;
            isPause = false;
            MediaPlayerPausedByPauseMenu = false;


            // Both score lists are created together, so checking maxScores alone decides whether
            // maxScoresSurvival is created too.
            if (saveData.maxScores == null)
            {
                saveData.maxScores = new List<MaxScoreStruct>();
                saveData.maxScoresSurvival = new List<MaxScoreStruct>();
            }
        }


        /// <summary>
        /// The value is stored in saveData first. Then 0 gives speed 8 and 11 lives, 1 gives 9 and
        /// 8, and 2 gives 10 and 5. Any other value is stored but leaves speed and lives unchanged.
        /// </summary>
        public static void SetDifficulty(int data)
        {
            saveData.Difficulty = data;

            // Easy
            if (data == 0)
            {
                LaserSpeed = 8;
                Lives = 11;
                LivesP2 = 11;
            }

            // medium
            if (data == 1)
            {
                LaserSpeed = 9;
                Lives = 8;
                LivesP2 = 8;
            }

            // Hard
            if (data == 2)
            {
                LaserSpeed = 10;
                Lives = 5;
                LivesP2 = 5;
            }


        }


        /// <summary>
        /// The full game plays levels 1 to 50. Trial mode starts at level 11 with 5 levels, so the
        /// last is 11 + 5 - 1 = 15.
        /// </summary>
        public static void ResetLevels()
        {
            if (!Guide.IsTrialMode)
            {
                LastLevel = 50;
                LevelAmount = 50;
                Level = 1;
            }
            else
            {
                LastLevel = 15;
                LevelAmount = 5;
                Level = 11;
            }
        }


        /// <summary>
        /// Starts the timer at 0 for modes that count upward.
        /// </summary>
        public static void SetTimeCrecent()
        {
            elapsedTime = 0;

        }

        /// <summary>
        /// Starts the timer at MaxTime for the mode that counts down.
        /// </summary>
        public static void SetTimeDecrecent()
        {
            elapsedTime = MaxTime;
        }



        /// <summary>
        /// A gamertag of exactly "Guest" always returns false. Otherwise it returns true only when
        /// ActiveProfile is set and OnePlayerGamer is allowed to purchase content.
        /// </summary>
        public static bool CanIPurchase()
        {
            if (gamertag == "Guest")
            {
                return false;
            }
            else if (ActiveProfile != null && OnePlayerGamer.Privileges.AllowPurchaseContent)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }
}
