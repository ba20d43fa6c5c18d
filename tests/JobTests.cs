/*
 * Drives the game end to end. Each test starts a fresh TestGame from GameData's start values,
 * feeds it keyboard keys or virtual pad buttons, steps a screen or the whole game with simulated
 * time, and checks GameData and the screens' fields through reflection. The tests run one at a
 * time because GameData is static. Frames(n, ms) is n updates of ms each, Run(update, s) is
 * s*1000/16 frames of 16 ms, and a keyboard Press holds the key for three frames and then waits
 * 304 ms.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LaserBreaker;
using LaserBreaker.Entities;
using LaserBreaker.GameModes;
using LaserBreaker.Utils;
using Xunit;

// One test for each job of the game, through the game's classes as LaserBreakerGame joins them
public class JobTests
{
    [Fact]
    public void Start_ShowsTheSplashAndLoadsTheTrialDefaultsInTheLanguageOfTheCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A Spanish culture makes the texts Spanish, hence "Pulsa". The finally block restores the
        // culture for the tests that follow.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            using (TestGame game = TestGame.Start())
            {
                Assert.False(TestGame.Get<StandarScreen>(game, "_screen")._ImFinished);
                // These are the trial's defaults: the third age open, the first locked, and
                // difficulty 1 with 8 lives.
                Assert.True(GameData.CanILoadSave);
                Assert.True(GameData.device.IsConnected);
                Assert.True(GameData.saveData.zone03Unlocked);
                Assert.False(GameData.saveData.zone01Unlocked);
                Assert.Equal(1, GameData.saveData.Difficulty);
                Assert.Equal(8, GameData.Lives);
                Assert.Equal("Pulsa", IngameTexts.Press);
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void PressStart_ShowsTheNoticeThenTheKeyboardsASignsInAndOpensTheMenu()
    {
        using (TestGame game = TestGame.Start())
        {
            // 300 frames of 50 ms make 15 s without the notice. 150 more frames take it to 22.5 s,
            // by which time the notice is shown.
            game.Frames(300, 50);
            Assert.False(GameData.ImportantNoticeShown);
            game.Frames(150, 50);
            Assert.True(GameData.ImportantNoticeShown);

            game.Press(Keys.A);

            // A keyboard A signs in pad One, whose gamer is named "Player 1" from its index plus
            // one.
            Assert.Equal("Player 1", GameData.gamertag);
            Assert.Equal(PlayerIndex.One, GameData.activePlayer);
            Assert.Same(Gamer.SignedInGamers[PlayerIndex.One], GameData.OnePlayerGamer);
            Assert.NotNull(TestGame.Get<Menu>(game, "_MainMenu"));
        }
    }

    [Fact]
    public void Menu_HandsOutEachModeAndScreenAndLeavesTheLevelsOfResetLevels()
    {
        // Each row holds the keys pressed once the menu accepts input and the option the menu must
        // hand out. For example, A, B, Down, A opens the one-player list, backs out and picks the
        // second main entry, giving 1. The last row reaches the age picker for Training.
        var paths = new (Keys[] keys, int option)[]
        {
            (new[] { Keys.A, Keys.A }, 0),
            (new[] { Keys.A, Keys.Down, Keys.A }, 9),
            (new[] { Keys.A, Keys.B, Keys.Down, Keys.A }, 1),
            (new[] { Keys.Down, Keys.Down, Keys.A }, 2),
            (new[] { Keys.Down, Keys.Down, Keys.Down, Keys.A }, 3),
            (new[] { Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.A }, 4),
            (new[] { Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.A }, 5),
            (new[] { Keys.A, Keys.Down, Keys.Down, Keys.A, Keys.Right, Keys.Right, Keys.A }, 7),
        };
        using (TestGame game = TestGame.Start())
        {
            foreach (var path in paths)
            {
                // These are values a finished game could leave behind. Building the menu must
                // bring Level back to 11 and start the music.
                GameData.Level = 31;
                GameData.PlayingTraining = true;
                GameData.RestarMusicInMenu = true;
                MediaPlayer.Stop();
                string[] options = new string[6];
                Menu menu = new Menu(game, "MainMenu/Back/INTROpng", options, game.Anim);
                Assert.Equal(IngameTexts.OnePlayerGame, options[0]);
                Assert.Equal(11, GameData.Level);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.False(GameData.RestarMusicInMenu);

                // This A lands in the menu's first 1500 ms and is ignored. The 1.5 s run that
                // follows opens input.
                game.Press(menu.Update, Keys.A);
                Assert.Equal(-1, menu.GiveOption());
                game.Run(menu.Update, 1.5);
                // A press takes 48 ms held plus 304 ms released, which is over the menu's 200 ms
                // gate, so each Down moves the cursor exactly once.
                foreach (Keys key in path.keys)
                    game.Press(menu.Update, key);

                Assert.Equal(path.option, menu.GiveOption());
                // Only the Training path keeps PlayingTraining set, since every other choice goes
                // through SetOption.
                Assert.Equal(path.option == 7, GameData.PlayingTraining);
                Assert.Equal(11, GameData.Level);
                Assert.Equal(15, GameData.LastLevel);
            }
        }
    }

    [Fact]
    public void Arcade_GoesThroughTheInstructionsAndTheStoryClearsALevelAndLoadsTheNext()
    {
        using (TestGame game = TestGame.Start())
        {
            Pads.Attach(1);
            GameData.ResetLevels();
            GameData.AmIPlayingSingle = true;
            // Mode 0 is Arcade. The two pad A presses and the keyboard A, each after a wait, take
            // it through the instructions and the story before the level plays.
            SinglePlayerMode arcade = new SinglePlayerMode(game, 0, game.Anim, "MainMenu/Back/INTROpng");
            game.Run(arcade.Update, 1.1);
            Pads.Press(game, arcade.Update, Pads.A);
            game.Run(arcade.Update, 1.1);
            Pads.Press(game, arcade.Update, Pads.A);
            game.Run(arcade.Update, 4);
            game.Press(arcade.Update, Keys.A);
            game.Run(arcade.Update, 4.5);
            Level level = TestGame.Current(arcade._levelManager);

            // Level_11 has a yellow block above the wheel, then the target
            game.Press(arcade.Update, Keys.R);
            game.Run(arcade.Update, 1);
            Assert.Equal(100, level._player[0]._score);
            game.Press(arcade.Update, Keys.Q);
            game.Run(arcade.Update, 9);

            // Clearing Level_11 moves the manager on to level 12 with more than 2600 points.
            Assert.Equal(12, arcade._levelManager.GetActualLevel());
            Assert.True(GameData.ScoreP1 > 2600);
        }
    }

    [Fact]
    public void Arcade_FullVersionUnlocksTheAgeItReachesAndShowsTheProgressAfterTheGame()
    {
        using (TestGame game = TestGame.Start(trial: false))
        {
            // The second age is locked first, so the assert shows that starting the full version
            // at level 6 opens it.
            GameData.saveData.zone02Unlocked = false;
            SinglePlayerMode arcade = game.Play(0, 6);
            Assert.True(GameData.saveData.zone02Unlocked);

            game.Run(arcade.Update, 4);
            game.Press(arcade.Update, Keys.A);
            Player player = TestGame.Current(arcade._levelManager)._player[0];
            // Taking every wheel ends the game, and the progress screen records 5, one below the
            // level the game started at.
            while (player._wheelManager.GetCount() > 0)
                player.RemoveALife();
            game.Run(arcade.Update, 10);

            ProgressScreen progress = TestGame.Get<ProgressScreen>(arcade, "_progressScreen");
            Assert.Equal(5, progress._lastLevel);
            Assert.False(progress._ImFinished);
            // The progress screen is still running after the 10 s already spent. 8 s more finish
            // it and end single play.
            game.Run(arcade.Update, 8);
            Assert.True(progress._ImFinished);
            Assert.False(GameData.AmIPlayingSingle);
        }
    }

    [Fact]
    public void Panic_CountsDownGainsFiveSecondsALevelAndEndsWithARecordWhenTimeRunsOut()
    {
        using (TestGame game = TestGame.Start())
        {
            // Mode 9 is Panic, played from level 12. After 6 s the clock shows between 97 and
            // 98.5.
            SinglePlayerMode panic = game.Play(9, 12);
            game.Run(panic.Update, 6);
            Assert.InRange(GameData.elapsedTime, 97, 98.5);

            GameData.elapsedTime = 50;
            TestGame.Current(panic._levelManager)._player[0]._blockManager.DestroyTarget();
            double left = GameData.elapsedTime;
            game.Run(panic.Update, 6.5);
            Assert.Equal(13, panic._levelManager.GetActualLevel());
            // Clearing a level adds 5 s. The range allows up to 0.1 s to be counted down during
            // the change of level.
            Assert.InRange(GameData.elapsedTime, left + 4.9, left + 5);

            GameData.elapsedTime = 0.5;
            game.Run(panic.Update, 15);
            // With 0.5 s left, time runs out. The record, with level 13, goes only into the Panic
            // table.
            Assert.Single(GameData.saveData.maxScoresSurvival);
            Assert.Equal(13, GameData.saveData.maxScoresSurvival[0]._level);
            Assert.Empty(GameData.saveData.maxScores);
            Assert.False(GameData.AmIPlayingSingle);
        }
    }

    [Fact]
    public void Training_PlaysAnUnlockedAgeWith99WheelsAndKeepsNoRecord()
    {
        using (TestGame game = TestGame.Start())
        {
            // The first A is refused because the first age is locked in the trial. Two Rights
            // reach the third age, which the trial opens.
            SelectAge select = new SelectAge(game, 7, game.Anim, game.Content.Load<Texture2D>("Textures/bp"), "MainMenu/Back/INTROpng");
            game.Run(select.Update, 1.6);
            game.Press(select.Update, Keys.A);
            Assert.False(select._IHaveSelectedAge);
            game.Press(select.Update, Keys.Right);
            game.Press(select.Update, Keys.Right);
            game.Press(select.Update, Keys.A);
            Assert.True(select._IHaveSelectedAge);

            SinglePlayerMode training = game.Play(7, GameData.Level);
            // Training on the third age plays levels 11 to 15 with 99 wheels.
            Assert.Equal(11, training._levelManager.GetActualLevel());
            Assert.Equal(15, GameData.LastLevel);
            Player player = TestGame.Current(training._levelManager)._player[0];
            Assert.Equal(99, player._wheelManager.GetCount());

            game.Run(training.Update, 4);
            game.Press(training.Update, Keys.A);
            while (player._wheelManager.GetCount() > 0)
                player.RemoveALife();
            game.Run(training.Update, 7);
            Assert.False(GameData.AmIPlayingSingle);
            // Losing every wheel ends the mode, and no score is kept.
            Assert.Empty(GameData.saveData.maxScores);
        }
    }

    [Fact]
    public void Multiplayer_WaitsForStartOnTheSecondPadAndTellsWhoWins()
    {
        using (TestGame game = TestGame.Start())
        {
            Pads.Attach(2);
            GameData.ResetLevels();
            // Both the profile list and the gamer list are empty, and building the mode switches
            // pause off for versus play.
            MultiPlayerMode versus = new MultiPlayerMode(game, new List<GamerProfile>(), new List<SignedInGamer>(), game.Anim, "MainMenu/Back/INTROpng");
            Assert.False(GameData.PauseEnabled);
            game.Run(versus.Update, 4);
            game.Press(versus.Update, Keys.A);

            // Start on the second pad, index 1, joins player Two.
            Pads.Press(game, versus.Update, Pads.Start, 1);
            Assert.True(GameData.Player2Asigned);
            Assert.Equal(PlayerIndex.Two, GameData.activePlayer2);

            Level level = TestGame.Current(versus._levelManager[0]);
            // Giving player one 500 points and taking every wheel from both players decides the
            // winner by score.
            level._player[0]._scoreScreen._score = 500;
            foreach (Player player in level._player)
                while (player._wheelManager.GetCount() > 0)
                    player.RemoveALife();
            game.Run(versus.Update, 6.5);
            Assert.Equal("You Win", TestGame.Get<string>(level._player[0]._gameOverScreen, "_levelName"));
            Assert.Equal("You Lose", TestGame.Get<string>(level._player[1]._gameOverScreen, "_levelName"));

            game.Run(versus.Update, 2.5);
            Assert.False(GameData.AmIPlayingMulti);
            Assert.True(GameData.BuildNewMainMenu);
        }
    }

    [Fact]
    public void MaxScores_SwitchesToThePanicTableAndGoesBackToANewMenu()
    {
        using (TestGame game = TestGame.AtMenu())
        {
            // Two Downs and an A pick Max Scores. The 130-frame waits, about 2 s each, let the
            // screen accept input before Right and B.
            game.Press(Keys.Down);
            game.Press(Keys.Down);
            game.Press(Keys.A);
            Assert.True(GameData.AmISeeingMaxScores);
            MaxScoresScreen scores = TestGame.Get<MaxScoresScreen>(game, "_maxScores");

            game.Frames(130);
            game.Press(Keys.Right);
            Assert.True(TestGame.Get<bool>(scores, "_showSurvivalMode"));
            game.Frames(130);
            game.Press(Keys.B);

            Assert.False(GameData.AmISeeingMaxScores);
            Assert.Equal(-1, TestGame.Get<Menu>(game, "_MainMenu").GiveOption());
        }
    }

    [Fact]
    public void Credits_ShowTheCreditsAndGoBackToANewMenu()
    {
        using (TestGame game = TestGame.AtMenu())
        {
            // Three Downs reach Credits.
            for (int i = 0; i < 3; i++)
                game.Press(Keys.Down);
            game.Press(Keys.A);
            Assert.True(GameData.AmISeeingCredits);
            Assert.Equal(IngameTexts.CreditsContent, TestGame.Get<string>(TestGame.Get<CreditsScreen>(game, "_creditsScreen"), "_Caption"));

            game.Frames(130);
            game.Press(Keys.B);

            Assert.False(GameData.AmISeeingCredits);
            Assert.Equal(-1, TestGame.Get<Menu>(game, "_MainMenu").GiveOption());
        }
    }

    [Fact]
    public void Options_ASavesLanguageAndDifficultyAndBLeavesWithoutSaving()
    {
        using (TestGame game = TestGame.AtMenu())
        {
            Pads.Attach(1);
            // Four Downs reach Options.
            for (int i = 0; i < 4; i++)
                game.Press(Keys.Down);
            game.Press(Keys.A);
            Assert.True(GameData.AmIConfiguringOptions);
            game.Frames(100);

            // The moves are right, down a row, then right. The language ends as Spanish, and
            // difficulty goes from 1 to 2, which cuts lives from 8 to 5. A then saves both.
            Stick(game, Pads.LeftX, 32767);
            Stick(game, Pads.LeftY, 32767);
            Stick(game, Pads.LeftX, 32767);
            Pads.Press(game, game.Step, Pads.A);
            Assert.False(GameData.AmIConfiguringOptions);
            Assert.Equal("Pulsa", IngameTexts.Press);
            Assert.Equal(2, GameData.Difficulty);
            Assert.Equal(5, GameData.Lives);

            game.Frames(100);
            for (int i = 0; i < 4; i++)
                game.Press(Keys.Down);
            game.Press(Keys.A);
            game.Frames(100);
            // The second pass changes the language again but leaves with B, so the language saved
            // by the first pass stays.
            Stick(game, Pads.LeftX, 32767);
            Pads.Press(game, game.Step, Pads.B);
            Assert.False(GameData.AmIConfiguringOptions);
            Assert.Equal("Pulsa", IngameTexts.Press);
            Assert.Equal(1, GameData.LanguageDefault);
        }
    }

    /// <summary>
    /// The stick is pushed fully for one frame and then centred for 15 frames, so the options
    /// screen sees a single move.
    /// </summary>
    static void Stick(TestGame game, int axis, short value)
    {
        Pads.Axis(0, axis, value);
        game.Frames(1);
        Pads.Axis(0, axis, 0);
        game.Frames(15);
    }

    [Fact]
    public void Pause_StartPausesTheLevelBackResumesAndExitLeavesForTheMenu()
    {
        using (TestGame game = TestGame.Start())
        {
            Pads.Attach(1);
            GameData.Level = 12;
            GameData.AmIPlayingSingle = true;
            LevelManager levels = new LevelManager(game, 1, 0);
            // Presses go through frame, which draws as well as updates.
            System.Action<GameTime> frame = t => { levels.Update(t); levels.Draw(t); };
            game.Run(levels.Update, 5);

            // Start on pad One pauses the level, hands the pause to player One and pauses the
            // music.
            Pads.Press(game, frame, Pads.Start);
            Assert.True(GameData.isPause);
            Assert.Equal(PlayerIndex.One, GameData.playerWhoRulesInPause);
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            double clock = GameData.elapsedTime;
            game.Run(levels.Update, 1);
            // The clock does not move while the level is paused.
            Assert.Equal(clock, GameData.elapsedTime);

            // Back resumes both the level and the music that the pause stopped.
            Pads.Press(game, frame, Pads.Back);
            Assert.False(GameData.isPause);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            game.Run(levels.Update, 1);
            Assert.True(GameData.elapsedTime > clock);

            // The flag is cleared first, so the assert shows that the second pause entry leaves
            // for a new menu with its music.
            GameData.BuildNewMainMenu = false;
            Pads.Press(game, frame, Pads.Start);
            game.Press(frame, Keys.Down);
            game.Press(frame, Keys.A);
            Assert.True(GameData.BuildNewMainMenu);
            Assert.True(GameData.RestarMusicInMenu);
        }
    }

    [Fact]
    public void Saves_TheFullVersionLoadsScoresAgesLanguageAndDifficultyAtTheNextStartAndTheTrialSavesNothing()
    {
        // The save folder starts empty. The harness points XDG_DATA_HOME at SaveRoot, so the
        // container is SavedGames/LaserBreaker under it.
        if (Directory.Exists(TestGame.SaveRoot))
            Directory.Delete(TestGame.SaveRoot, true);
        string file = Path.Combine(TestGame.SaveRoot, "SavedGames", "LaserBreaker", "laserbreaker.sav");

        using (TestGame game = TestGame.Start(trial: false))
        {
            GameData.saveData.maxScores.Add(new MaxScoreStruct("Player 1", 7, 4200));
            for (int i = 1; i <= 10; i++)
                GameData.saveData.maxScores.Add(new MaxScoreStruct("Player 1", 1, i * 100));
            GameData.saveData.zone02Unlocked = true;
            GameData.saveData.DefaultLanguage = 3;
            GameData.SetDifficulty(2);
            SaveGameClass.Save();
        }
        using (TestGame game = TestGame.Start(trial: false))
        {
            Assert.Equal(4200, GameData.saveData.maxScores[0]._score);
            // The eleven scores come back as ten with 4200 first, and language 3 gives the French
            // text.
            Assert.Equal(10, GameData.saveData.maxScores.Count);
            Assert.True(GameData.saveData.zone02Unlocked);
            Assert.Equal("Appuie sur", IngameTexts.Press);
            Assert.Equal(2, GameData.Difficulty);
        }

        File.Delete(file);
        using (TestGame game = TestGame.Start())
        {
            GameData.saveData.maxScores.Add(new MaxScoreStruct("Player 1", 12, 900));
            SaveGameClass.Save();
            // In the trial, Save writes no file.
            Assert.False(File.Exists(file));
        }
    }

    [Fact]
    public void Trial_PlaysAge3AsksToBuyAndUnlocksTheFullGameWhenItEnds()
    {
        using (TestGame game = TestGame.AtMenu())
        {
            Pads.Attach(1);
            // Y in the menu asks for the marketplace, which buys nothing, so the trial stays on.
            Pads.Press(game, game.Step, Pads.Y);
            Assert.True(Guide.IsTrialMode);

            SinglePlayerMode arcade = game.Play(0, 15);
            game.Run(arcade.Update, 4.5);
            // Clearing level 15, the trial's last level, ends play. One game frame later, Level is
            // back at 11.
            TestGame.Current(arcade._levelManager)._player[0]._blockManager.DestroyTarget();
            game.Run(arcade.Update, 10);
            Assert.Equal(15, arcade._levelManager.GetActualLevel());
            Assert.False(GameData.AmIPlayingSingle);
            game.Frames(1);
            Assert.Equal(11, GameData.Level);

            // The trial is turned off mid-run. One frame later the full game's defaults replace
            // the trial's: levels 1 to 50, with only the first age open in the menu's picker.
            Guide.SimulateTrialMode = false;
            game.Frames(1);
            Assert.False(GameData.IsDemo);
            Assert.True(GameData.saveData.zone01Unlocked);
            Assert.False(GameData.saveData.zone03Unlocked);
            Assert.Equal(1, GameData.Level);
            Assert.Equal(50, GameData.LastLevel);
            bool[] zones = TestGame.Get<bool[]>(TestGame.Get<Menu>(game, "_MainMenu")._selectAgeScreen, "zones");
            Assert.Equal(new[] { true, false, false }, zones[0..3]);
        }
    }

    [Fact]
    public void Exit_FromTheMainMenuClosesTheGame()
    {
        using (TestGame game = TestGame.AtMenu())
        {
            for (int i = 0; i < 5; i++)
                game.Press(Keys.Down);
            game.Press(Keys.A);
            // Five Downs reach Exit.
            Assert.True(TestGame.Get<bool>(game, "_shouldExit"));
        }
    }

    [Fact]
    public void ProfileChange_ASignOutTurnsTheGamertagToGuest()
    {
        using (TestGame game = TestGame.AtMenu())
        {
            Assert.Equal("Player 1", GameData.gamertag);
            // Signing everyone out makes the next frame fall back to Guest and the default
            // picture.
            Gamer.SignedInGamers.Clear();
            game.Frames(1);
            Assert.Equal("Guest", GameData.gamertag);
            Assert.Same(game.Content.Load<Texture2D>("Textures/default"), GameData.gamertagImage);
        }
    }
}
