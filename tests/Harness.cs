using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LaserBreaker;
using LaserBreaker.GameModes;
using LaserBreaker.Utils;
using Xunit;

// GameData and IngameTexts are static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as Program starts it, with its frames stepped by the tests (RunOneFrame only initializes it)
class TestGame : LaserBreakerGame
{
    /// <summary>
    /// Each public static field of GameData with the value it had when the module loaded.
    /// </summary>
    static Dictionary<FieldInfo, object> _startValues = new Dictionary<FieldInfo, object>();

    // GameData's values as the program starts with them, kept before any test runs
    [ModuleInitializer]
    internal static void KeepStartValues()
    {
        // Only public static fields are kept and restored; anything else GameData holds carries
        // over between tests.
        foreach (FieldInfo f in typeof(GameData).GetFields(BindingFlags.Public | BindingFlags.Static))
            _startValues[f] = f.GetValue(null);
    }

    /// <summary>
    /// The process id in the folder name keeps saves of test runs in different processes apart.
    /// </summary>
    public static readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "laserbreaker-tests-" + Environment.ProcessId);
    TimeSpan _total;

    // a new game from the program's start values, nobody signed in, no keys down; the trial stays on unless a test asks
    public static TestGame Start(bool trial = true)
    {
        // The save location is set before the game is built, so every game of a test saves under
        // SaveRoot.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
        // Restores the start values so one test's changes to GameData never reach the next.
        foreach (KeyValuePair<FieldInfo, object> start in _startValues)
            start.Key.SetValue(null, start.Value);
        Gamer.SignedInGamers.Clear();
        Guide.SimulateTrialMode = trial;
        Keys();
        TestGame game = new TestGame();
        game.RunOneFrame();
        return game;
    }

    // started, signed in with the keyboard's A on the press-start screen, at the main menu
    public static TestGame AtMenu()
    {
        TestGame game = Start();
        // 450 frames of 50 ms are 22.5 s, the time after which the notice counts as shown.
        game.Frames(450, 50);
        game.Press(Microsoft.Xna.Framework.Input.Keys.A);
        // 35 frames of 50 ms, 1.75 s, for the menu to open after A.
        game.Frames(35, 50);
        return game;
    }

    public GameTime Time(double ms)
    {
        // The total grows by each step; Time(0) gives a frame with no elapsed time at the same
        // total.
        _total += TimeSpan.FromMilliseconds(ms);
        return new GameTime(_total, TimeSpan.FromMilliseconds(ms));
    }

    public void Step(GameTime t)
    {
        Update(t);
    }

    // frames of the game, drawn at the last one (drawing every frame under Xvfb is slow)
    public void Frames(int count, double ms = 16)
    {
        for (int i = 0; i < count; i++)
            Update(Time(ms));
        // The draw uses Time(0) so drawing never moves the game clock.
        Draw(Time(0));
    }

    // runs a screen of the game on its own for the given time, in 16 ms frames
    public void Run(Action<GameTime> update, double seconds)
    {
        // The frame count is rounded up, e.g. 1.5 s gives 93.75, so 94 frames, 1504 ms in all.
        for (int i = 0; i < seconds * 1000 / 16; i++)
            update(Time(16));
    }

    // one key tapped for three frames of the game (or of one of its screens), then released for 300 ms
    public void Press(Keys key)
    {
        Press(Step, key);
    }

    public void Press(Action<GameTime> update, Keys key)
    {
        Keys(key);
        // The key is held for 3 × 16 = 48 ms; the release then runs 0.3 s, 19 frames.
        for (int i = 0; i < 3; i++)
            update(Time(16));
        Keys();
        Run(update, 0.3);
    }

    public static Level Current(LevelManager levels)
    {
        // The level being played is the entry of LevelArray at GetActualLevel.
        return Get<Level[]>(levels, "LevelArray")[levels.GetActualLevel()];
    }

    // a single-player game of the given mode from the given level, past its instructions
    public SinglePlayerMode Play(int gameMode, int level)
    {
        GameData.Level = level;
        GameData.AmIPlayingSingle = true;
        SinglePlayerMode mode = new SinglePlayerMode(this, gameMode, Anim, "MainMenu/Back/INTROpng");
        // Marks the instructions as done so the returned mode starts at the level itself.
        Get<InstructionsScreens>(mode, "_InstructionsScreen")._ImFinished = true;
        return mode;
    }

    public List<Texture2D> Anim { get { return Get<List<Texture2D>>(this, "_mainMenuAnim"); } }

    public static void Keys(params Keys[] keys)
    {
        // SetKeys is non-public; called with no keys it releases them all.
        typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new List<Keys>(keys) });
    }

    // a field of the game's classes, private ones included
    public static T Get<T>(object o, string field)
    {
        // The walk stops only at a match; if no type up to object has the field, t turns null and
        // the next GetField call throws.
        for (Type t = o.GetType(); ; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
                return (T)f.GetValue(o);
        }
    }
}

// Virtual pads on the game's own SDL (its virtual joysticks), handed to MonoGame's GamePad as a connected device
static class Pads
{
    /// <summary>
    /// Sequential layout so the fields match SDL's C struct; their order and types must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct VirtualJoystickDesc
    {
        public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
        public uint button_mask, axis_mask;
        public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
    }

    const string Sdl = "libSDL2-2.0.so.0";
    [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);
    [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport(Sdl)] static extern void SDL_JoystickUpdate();

    // SDL's button and axis numbers
    public const int A = 0, B = 1, Y = 3, Back = 4, Start = 6, LeftX = 0, LeftY = 1;

    static List<IntPtr> _pads = new List<IntPtr>();

    // pads One .. count, on a game that has just started
    public static void Attach(int count)
    {
        // Handles of an earlier test are dropped; pad 0 is always the first one attached here.
        _pads.Clear();
        for (int i = 0; i < count; i++)
        {
            // Six axes and 21 buttons, so every button number used must be below 21.
            VirtualJoystickDesc desc = new VirtualJoystickDesc { version = 1, type = 1, naxes = 6, nbuttons = 21 };
            // The returned device index is used both to open the joystick and to register it with
            // GamePad.
            int index = SDL_JoystickAttachVirtualEx(ref desc);
            _pads.Add(SDL_JoystickOpen(index));
            typeof(GamePad).GetMethod("AddDevice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { index });
        }
    }

    public static void Button(int pad, int button, bool down)
    {
        SDL_JoystickSetVirtualButton(_pads[pad], button, (byte)(down ? 1 : 0));
        // Without the update the new state is not picked up by the next poll.
        SDL_JoystickUpdate();
    }

    public static void Axis(int pad, int axis, short value)
    {
        SDL_JoystickSetVirtualAxis(_pads[pad], axis, value);
        SDL_JoystickUpdate();
    }

    // a button held for one frame of the given screen, then released for 300 ms
    public static void Press(TestGame game, Action<GameTime> update, int button, int pad = 0)
    {
        // A pad press is held for one frame, where a key press is held for three.
        Button(pad, button, true);
        update(game.Time(16));
        Button(pad, button, false);
        game.Run(update, 0.3);
    }
}
