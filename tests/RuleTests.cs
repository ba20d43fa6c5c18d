/*
 * Tests of the game's rules that build real Player, Level, Score and LevelManager objects inside a
 * TestGame, drive their updates with fixed time steps, and read private state through TestGame.Get
 * by field name. Level scenarios come from temporary files written by LevelFile. FireUp launches
 * one laser from the wheel, and Fly steps the laser manager until a condition holds. Several tests
 * read or change static GameData fields such as Lives, Level, the scores and trial mode, so the
 * asserts depend on the order of steps inside each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using LaserBreaker;
using LaserBreaker.Entities;
using LaserBreaker.GameModes;
using LaserBreaker.Utils;
using Xunit;

// The rules the jobs rest on
public class RuleTests
{
    // a level file of the format Level, Player, FillArrays and LaserManage read
    static string LevelFile(params string[] blocksTargetAndLasers)
    {
        // Each call writes a new temp file with the three header lines first and the caller's
        // lines after them, in order. As used here, that means a block count, that many block
        // lines, the target line and one line of four laser counts.
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "Test", "Levels/backgrounds/origin", "Levels/frames/origin" }.Concat(blocksTargetAndLasers));
        return path;
    }

    static LaserManage Lasers(Player player)
    {
        // TestGame.Get reads the field named by the string, so renaming that private field breaks
        // the tests only at run time.
        return TestGame.Get<LaserManage>(player, "_laserManager");
    }

    static ParticleEmitter2D Laser(LaserManage lasers)
    {
        // Takes the first emitter in the list. FireUp relies on the laser it just activated being
        // at index 0, which holds while only one laser is fired at a time.
        return TestGame.Get<List<ParticleEmitter2D>>(lasers, "_laserList")[0];
    }

    // fires from the wheel straight up (or at the given speed), as Player does with the colour's key
    static ParticleEmitter2D FireUp(TestGame game, Player player, Color color, Vector2? speed = null)
    {
        // Runs one block update with the same 16-step time that Fly uses, before the laser exists.
        player._blockManager.Update(game.Time(16));
        LaserManage lasers = Lasers(player);
        // With no speed given, the laser goes straight up at the difficulty's laser speed;
        // negative Y is upward, which is why the bounce tests wait for Y to turn positive.
        lasers.ActivateLaser(player._wheelManager.GetPosition(), color, speed ?? new Vector2(0, -GameData.LaserSpeed));
        // ActivateLaser is called directly, so the stock of the fired colour is lowered here
        // instead; only green and blue are handled because only those colours are fired below.
        if (color == Color.Green) lasers._greenLasers--;
        if (color == Color.Blue) lasers._blueLasers--;
        return Laser(lasers);
    }

    static void Fly(TestGame game, Player player, Func<bool> until)
    {
        // Checks the condition before each update and stops at the first true result, or after 200
        // updates; if the condition never holds, the asserts see the state after the 200th step.
        for (int i = 0; i < 200 && !until(); i++)
            Lasers(player).Update(game.Time(16));
    }

    [Fact]
    public void BlockBehavior_BlackSameColourOrWhiteAndOtherColour()
    {
        // The test expects 1 for a black block whatever the laser colour, 2 for a matching or
        // white block, and 3 for any other pair.
        Assert.Equal(1, BlockBehavior.GetBehavior(Color.Black, Color.Red));
        Assert.Equal(2, BlockBehavior.GetBehavior(Color.Red, Color.Red));
        Assert.Equal(2, BlockBehavior.GetBehavior(Color.White, Color.Green));
        Assert.Equal(3, BlockBehavior.GetBehavior(Color.Blue, Color.Yellow));
    }

    [Fact]
    public void Laser_BouncesOffTheWallsAndOffBlocksOfAnotherColour()
    {
        using (TestGame game = TestGame.Start())
        {
            // Block colour index 1 is the colour a blue laser breaks in the next test, so a green
            // laser from below bounces off it. Fly stops on the first frame the laser heads down,
            // and the Y range is where it turned.
            Player player = new Player(game, LevelFile("1", "180,300,1", "0,0", "1,0,1,0"), 1, 0);
            ParticleEmitter2D laser = FireUp(game, player, Color.Green);
            Fly(game, player, () => laser.speed_laser.Y > 0);
            Assert.Equal(1, laser._amountBounds);
            Assert.Equal(0, laser._amountWallBounds);
            Assert.InRange(laser.position.Y, 420, 440);
            // The bounce destroys nothing: the block and the target both remain.
            Assert.Equal(2, player._blockManager.getBlockList().Count);

            // With the block moved to x 0, out of the path, the laser rises to the top wall
            // instead, so it turns much higher, near Y 100 to 110.
            player = new Player(game, LevelFile("1", "0,300,1", "0,0", "1,0,1,0"), 1, 0);
            laser = FireUp(game, player, Color.Green);
            Fly(game, player, () => laser.speed_laser.Y > 0);
            Assert.Equal(1, laser._amountWallBounds);
            Assert.InRange(laser.position.Y, 100, 110);
        }
    }

    [Fact]
    public void Laser_BreaksBlocksOfItsColourAndTheTargetWithTheBonusesTheirConditionsGive()
    {
        using (TestGame game = TestGame.Start())
        {
            // The lasers line "2,0,1,0" gives two green and one blue, in the green, red, blue,
            // yellow order the FillArrays test shows.
            Player player = new Player(game, LevelFile("1", "180,300,1", "203,10", "2,0,1,0"), 1, 0);
            FireUp(game, player, Color.Blue);
            // Fly stops once the laser is no longer active, whether it broke something or left the
            // field.
            Fly(game, player, () => !Lasers(player).GetLaserStatus());
            Assert.Equal(100, player._scoreScreen._score);
            // The blue laser breaks the index-1 block for 100 points, so only the target is left.
            Assert.Single(player._blockManager.getBlockList());

            FireUp(game, player, Color.Green);
            Fly(game, player, () => !Lasers(player).GetLaserStatus());
            // Hitting the target adds 2500 and 2000 on top of the earlier 100, and that empties
            // the block list.
            Assert.Equal(100 + 2500 + 2000, player._scoreScreen._score);
            Assert.Empty(player._blockManager.getBlockList());

            // the first laser, accurate: off the left wall and into the target
            player = new Player(game, LevelFile("0", "203,10", "2,0,0,0"), 1, 0);
            // The block count is 0, so this laser, going up and to the left, can meet only the
            // left wall and the target.
            FireUp(game, player, Color.Green, new Vector2(-6, -6.7f));
            Fly(game, player, () => !Lasers(player).GetLaserStatus());
            // The same target is worth 2500 + 5000 + 10000 here, which is the difference the
            // first-laser and wall conditions make.
            Assert.Equal(2500 + 5000 + 10000, player._scoreScreen._score);
        }
    }

    [Fact]
    public void Laser_ThatComesBackIntoTheWheelAfterABounceCostsAWheel()
    {
        using (TestGame game = TestGame.Start())
        {
            // A single green laser under a block it cannot break, so after the bounce it falls
            // back toward the wheel.
            Player player = new Player(game, LevelFile("1", "180,300,1", "0,0", "1,0,0,0"), 1, 0);
            FireUp(game, player, Color.Green);
            // Flies until the laser has risen above Y 560. At that point lives are still 8, which
            // is the difficulty-1 value in the GameData test, so leaving the wheel costs nothing.
            Fly(game, player, () => Laser(Lasers(player)).position.Y < 560);
            Assert.Equal(8, GameData.Lives);

            // Only the laser's return into the wheel takes the life, and the wheel count drops
            // with it.
            Fly(game, player, () => !Lasers(player).IsThereALaser());
            Assert.Equal(7, GameData.Lives);
            Assert.Equal(7, player._wheelManager.GetCount());
        }
    }

    [Fact]
    public void Score_BuildScoreAddsTheTimeLaserAndWheelBonusesOnce()
    {
        using (TestGame game = TestGame.Start())
        {
            // The last argument selects the GameData score that BuildScore writes: 0 writes
            // ScoreP1 and 1 writes ScoreP2, as the asserts show.
            Score score = new Score(game.GraphicsDevice, game.Content, 0, 0);
            score.AddScore(100);
            score._consumedTime = 12.5;
            score.deads = 3;
            score.lasersAvailables = 4;
            score.BuildScore();
            score.BuildScore();
            // Expected total: 100 points, plus 20000 minus 1200 for 12.5 consumed time, plus 500
            // for each of the 4 lasers, plus 1000 for each of the 3 deads. The second BuildScore
            // call must add nothing more.
            Assert.Equal(100 + 20000 - 1200 + 4 * 500 + 3 * 1000, score._score);
            Assert.Equal(score._score, GameData.ScoreP1);

            GameData.ScoreP2 = 1000;
            Score second = new Score(game.GraphicsDevice, game.Content, 630, 1);
            second.BuildScore();
            // ScoreP2 already holds 1000, and with no time, lasers or deads set, only the 20000
            // time bonus is added to it.
            Assert.Equal(1000 + 20000, GameData.ScoreP2);
        }
    }

    [Fact]
    public void Arcade_TimeOverAndZeroLasersCostALife()
    {
        using (TestGame game = TestGame.Start())
        {
            // Lives start at 8. Forcing elapsedTime to MaxTime must cost one life and restart the
            // timer below 1.
            GameData.Level = 12;
            GameData.AmIPlayingSingle = true;
            LevelManager levels = new LevelManager(game, 1, 0);
            game.Run(levels.Update, 4.5);
            GameData.elapsedTime = GameData.MaxTime;
            game.Run(levels.Update, 2.5);
            Assert.Equal(7, GameData.Lives);
            Assert.True(GameData.elapsedTime < 1);

            game.Run(levels.Update, 4.5);
            LaserManage lasers = Lasers(TestGame.Current(levels)._player[0]);
            // Emptying every colour's stock and the in-flight list leaves no laser anywhere, which
            // the test expects to cost a second life.
            lasers._greenLasers = lasers._redLasers = lasers._blueLasers = lasers._yellowLasers = 0;
            TestGame.Get<List<ParticleEmitter2D>>(lasers, "_laserList").Clear();
            game.Run(levels.Update, 2.5);
            Assert.Equal(6, GameData.Lives);
        }
    }

    static List<MaxScoreStruct> TenScores()
    {
        // Ten entries from 10000 down to 1000 in descending order, so the tenth and lowest score
        // is 1000.
        return Enumerable.Range(1, 10).Reverse().Select(i => new MaxScoreStruct("Player 1", 11, i * 1000)).ToList();
    }

    [Fact]
    public void Records_KeepTheTenHighestFirstOnlyForArcadeAndPanicAndOnlyAboveTheTenth()
    {
        using (TestGame game = TestGame.Start())
        {
            // A 5500 score enters the table in modes 0 and 9. A 500 score in mode 0 does not beat
            // the tenth entry. Mode 7 records nothing.
            foreach (var (mode, score, kept) in new[] { (0, 5500, true), (9, 5500, true), (0, 500, false), (7, 5500, false) })
            {
                GameData.saveData.maxScores = TenScores();
                GameData.saveData.maxScoresSurvival = TenScores();
                SinglePlayerMode play = game.Play(mode, 12);
                Player player = TestGame.Current(play._levelManager)._player[0];
                player._scoreScreen._score = score;
                // Removing every wheel ends the game, and the 10 seconds of updates let play leave
                // single-player mode.
                while (player._wheelManager.GetCount() > 0)
                    player.RemoveALife();
                game.Run(play.Update, 10);

                Assert.False(GameData.AmIPlayingSingle);
                // Mode 9 writes the survival table; every other mode writes maxScores.
                List<MaxScoreStruct> table = mode == 9 ? GameData.saveData.maxScoresSurvival : GameData.saveData.maxScores;
                List<MaxScoreStruct> other = mode == 9 ? GameData.saveData.maxScores : GameData.saveData.maxScoresSurvival;
                Assert.Equal(10, table.Count);
                Assert.Equal(kept, table.Exists(s => s._score == score));
                // When the new score is kept, the 1000 entry drops out, so the table stays at ten
                // entries.
                Assert.Equal(!kept, table.Exists(s => s._score == 1000));
                Assert.Equal(table.OrderByDescending(s => s._score).ToList(), table);
                Assert.DoesNotContain(other, s => s._score == score);
            }
        }
    }

    [Fact]
    public void GameData_SetsTheThreeDifficultiesAndResetsTheLevelsOfTrialAndFullVersion()
    {
        // One row per difficulty: laser speed, then lives for both players.
        int[,] speedAndLives = { { 8, 11 }, { 9, 8 }, { 10, 5 } };
        for (int difficulty = 0; difficulty < 3; difficulty++)
        {
            GameData.SetDifficulty(difficulty);
            Assert.Equal(difficulty, GameData.saveData.Difficulty);
            Assert.Equal(speedAndLives[difficulty, 0], GameData.LaserSpeed);
            Assert.Equal(speedAndLives[difficulty, 1], GameData.Lives);
            Assert.Equal(speedAndLives[difficulty, 1], GameData.LivesP2);
        }

        // With trial simulated, the levels reset to start at 11, end at 15, and count 5; the full
        // version runs from 1 to 50.
        Guide.SimulateTrialMode = true;
        GameData.ResetLevels();
        Assert.Equal((11, 15, 5), (GameData.Level, GameData.LastLevel, GameData.LevelAmount));
        Guide.SimulateTrialMode = false;
        GameData.ResetLevels();
        Assert.Equal((1, 50, 50), (GameData.Level, GameData.LastLevel, GameData.LevelAmount));
        // The test ends with trial mode switched back on.
        Guide.SimulateTrialMode = true;
    }

    [Fact]
    public void StringUtils_WrapTextsAtWordsAndSplitParagraphs()
    {
        // Wrapping is at words and a width of 10. The second form puts two line breaks after each
        // line and one before the first.
        Assert.Equal("one two\nthree\nfour five\n", StringUtils.AddEnters("one two three four five", 10, 1, false));
        Assert.Equal("\none two\n\nthree\n\nfour five\n\n", StringUtils.AddEnters("one two three four five", 10, 2, true));
        Assert.Equal(new[] { "one two", "three", "four five" }, StringUtils.GetLines("one two three four five", 10));
        // The source text "\\#" is a backslash and hash, which separates the paragraphs; each
        // paragraph wraps on its own, so "three four" fits into 10.
        List<List<string>> paragraphs = StringUtils.GetParagraphs("one two\\#three four five", 10);
        Assert.Equal(new[] { "one two" }, paragraphs[0]);
        Assert.Equal(new[] { "three four", "five" }, paragraphs[1]);
    }

    [Fact]
    public void FillArrays_ReadsBlocksMovingBlocksTheTargetAndTheLasersOfALevelFile()
    {
        using (TestGame game = TestGame.Start())
        {
            // Player 2 shifts positions by 730,100: the block at 0,0 lands at (730,100) and the
            // target at 100,200 lands at (830,300). The moving block 180,50 with an offset of -40
            // has a _posMin of (910,110).
            string file = LevelFile("3", "0,0,0", "90,25,2,90,0", "180,50,4,0,-40,3", "100,200,0,50,0", "1,2,3,4");
            Player player = new Player(game, file, 2, 0);
            List<Block> blocks = player._blockManager.getBlockList();

            Assert.Equal(4, blocks.Count);
            Assert.Equal((730, 100, Color.Black, false), (blocks[0]._area.X, blocks[0]._area.Y, blocks[0]._blockColor, blocks[0].IsAMobileBlock));
            Assert.Equal((820, 125, Color.Red, true), (blocks[1]._area.X, blocks[1]._area.Y, blocks[1]._blockColor, blocks[1].IsAMobileBlock));
            Assert.Equal(new Vector2(1, 0), TestGame.Get<Vector2>(blocks[1], "_speed"));
            Assert.Equal(Color.Yellow, blocks[2]._blockColor);
            Assert.Equal(new Vector2(0, 3), TestGame.Get<Vector2>(blocks[2], "_speed"));
            Assert.Equal(new Vector2(910, 110), TestGame.Get<Vector2>(blocks[2], "_posMin"));
            Assert.Equal(new Rectangle(830, 300, 38, 38), blocks[3]._area);
            Assert.True(blocks[3]._isGoal);
            Assert.Equal(Color.White, blocks[3]._blockColor);

            LaserManage lasers = Lasers(player);
            Assert.Equal((1, 2, 3, 4), (lasers._greenLasers, lasers._redLasers, lasers._blueLasers, lasers._yellowLasers));
            // AvailableLasers is the sum of the four stocks: 1+2+3+4 = 10.
            Assert.Equal(10, lasers.AvailableLasers);
        }
    }

    [Fact]
    public void Explosions_HoldBackTheLevelClearAndTheNextWheelUntilTheyEnd()
    {
        using (TestGame game = TestGame.Start())
        {
            Player player = new Player(game, "Content/Levels/Level_12.txt", 1, 0);
            ExplosionManage explosions = TestGame.Get<ExplosionManage>(player, "_explosionManager");
            player._blockManager.DestroyTarget();
            player._wheelManager.RemoveWheel();
            explosions.CreateExplosion(new Vector2(300, 300), Color.Red, Color.Blue, 30);

            // The list holds 2 explosions after the target, the wheel and the created explosion.
            // While any remain, the level is not clear and no new wheel activates.
            Assert.Equal(2, explosions._explosionList.Count);
            Assert.False(player._blockManager.IsClear(false));
            player._wheelManager.ActivateNewWheel();
            Assert.False(player._wheelManager.IsAWheelActive());

            // After 1.1 seconds of updates the explosions have ended, so clearing and wheel
            // activation go ahead.
            game.Run(explosions.Update, 1.1);
            Assert.True(explosions.CanIUseAnotherLife());
            Assert.True(player._blockManager.IsClear(false));
            player._wheelManager.ActivateNewWheel();
            Assert.True(player._wheelManager.IsAWheelActive());
        }
    }

    [Fact]
    public void LevelFiles_All50LoadThroughLevelAndPlayerForBothPlayers()
    {
        using (TestGame game = TestGame.Start())
        {
            for (int n = 1; n <= 50; n++)
            {
                // Both players of a two-player level load each file, and each must get exactly one
                // goal block and some lasers.
                Level level = new Level(game, "Content/Levels/Level_" + n + ".txt", 2, 1);
                foreach (Player player in level._player)
                {
                    Assert.Single(player._blockManager.getBlockList(), b => b._isGoal);
                    Assert.True(Lasers(player).AvailableLasers > 0);
                }
            }
        }
    }

    [Fact]
    public void Content_EveryAssetTheCodeNamesLoadsThroughTheGamesContentManager()
    {
        var types = new Dictionary<string, Type> { { "Texture2D", typeof(Texture2D) }, { "SpriteFont", typeof(SpriteFont) }, { "SoundEffect", typeof(SoundEffect) }, { "Song", typeof(Song) }, { "List<string>", typeof(List<string>) } };
        // The src folder is four levels above the test's output folder.
        string src = Path.Combine(AppContext.BaseDirectory, "../../../../src");
        // Only literal asset names in Load<Type>("name") calls, with or without @, are found. A
        // type missing from the dictionary throws on lookup, and Distinct drops repeated pairs.
        var named = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Load<([\w<>]+)>\(@?""([^""]+)""\)"))
            .Select(m => (type: types[m.Groups[1].Value], asset: m.Groups[2].Value)).Distinct().ToList();
        using (TestGame game = TestGame.Start())
        {
            foreach (var (type, asset) in named)
                typeof(ContentManager).GetMethod("Load").MakeGenericMethod(type).Invoke(game.Content, new object[] { asset });
            Assert.True(named.Count > 60);

            // the sheets whose frames the code cuts
            Assert.Equal(new Point(5 * 90, 12 * 25), game.Content.Load<Texture2D>("Textures/Blocks/bb").Bounds.Size);
            Assert.Equal(new Point(5 * 38, 48 * 38), game.Content.Load<Texture2D>("Textures/Blocks/target").Bounds.Size);
            Assert.Equal(new Point(5 * 82, 16 * 82), game.Content.Load<Texture2D>("Textures/Blocks/shooter").Bounds.Size);
        }
    }

    [Fact]
    public void Languages_EachOfTheFourFillsEveryTextInItsLanguageWithCharactersOfTheFonts()
    {
        string[] press = { "Press", "Pulsa", "Premi", "Appuie sur" };
        using (TestGame game = TestGame.Start())
        {
            for (int language = 0; language < 4; language++)
            {
                IngameTexts.SetLanguage(game, language);
                Assert.Equal(press[language], IngameTexts.Press);
                // Reads every public string field as static, through GetValue(null). Each must be
                // non-blank and use only characters the Texts_15p font holds, with line breaks
                // ignored.
                foreach (FieldInfo field in typeof(IngameTexts).GetFields().Where(f => f.FieldType == typeof(string)))
                {
                    string text = (string)field.GetValue(null);
                    Assert.False(string.IsNullOrWhiteSpace(text), field.Name);
                    Assert.All(text.Replace("\n", ""), c => Assert.Contains(c, GlobalResources.Texts_15p.Characters));
                }
                // For each language, the global instructions must split into exactly four
                // paragraphs at a width of 40.
                Assert.Equal(4, StringUtils.GetParagraphs(IngameTexts.InstructionsGlobal, 40).Count);
            }
        }
    }
}
