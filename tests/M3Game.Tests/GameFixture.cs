using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;
using M3Game;
using Xunit;

/// <summary>
/// One game for all tests (MintGame and its components allow one instance per process), started
/// as Program.Main starts it and then stepped as SDL's run loop steps it: actions queued for the
/// main thread (the loading thread's textures) run, then Game's own update (the framework's
/// dispatcher, then Update) and draw, with a fixed frame time.
/// Keys are held in the keyboard's own key list. Saves go to a temporary folder.
/// </summary>
public class GameFixture : IDisposable
{
    public const int FrameMs = 20;
    public readonly Game1 Game;
    public readonly string SaveRoot;
    public readonly List<string> ScreensSeen = new List<string>();
    readonly List<Keys> keys = new List<Keys>();
    readonly MethodInfo runQueuedActions;
    readonly MethodInfo doUpdate = typeof(Game).GetMethod("DoUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
    readonly MethodInfo doDraw = typeof(Game).GetMethod("DoDraw", BindingFlags.NonPublic | BindingFlags.Instance);
    readonly MethodInfo draw = typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance);
    TimeSpan total;
    int frame;

    public GameFixture()
    {
        SaveRoot = Path.Combine(Path.GetTempPath(), "m3game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
        runQueuedActions = typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading")
            .GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
        Game = new Game1();
        Game.RunOneFrame();
        // After the platform, which hands the keyboard its own list.
        typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys });
        Note();
    }

    /// <summary>Where the save device keeps a file of player one's container.</summary>
    public string SaveFile(string name)
    {
        return Path.Combine(SaveRoot, "holidaybonusdata", "One", name);
    }

    public GameScreen Screen
    {
        get { return (GameScreen)Get(Game, "currentScreen"); }
    }

    public string Dialog { get { return Screen.currentDialog(); } }

    public GameDialog TopDialog
    {
        get
        {
            List<GameDialog> dialogs = (List<GameDialog>)Get(Screen, "activeDialogs");
            return dialogs.Count == 0 ? null : dialogs[dialogs.Count - 1];
        }
    }

    public static object Get(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null)
                return f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    void Note()
    {
        GameScreen screen = Screen;
        string name = screen == null ? "" : screen.GetType().Name;
        if (ScreensSeen.Count == 0 || ScreensSeen[ScreensSeen.Count - 1] != name)
            ScreensSeen.Add(name);
    }

    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            // A real frame takes time: the loading thread gets it to queue its next texture.
            System.Threading.Thread.Sleep(1);
            runQueuedActions.Invoke(null, null);
            total += TimeSpan.FromMilliseconds(FrameMs);
            GameTime time = new GameTime(total, TimeSpan.FromMilliseconds(FrameMs));
            doUpdate.Invoke(Game, new object[] { time });
            if (frame++ % 4 == 0)
                doDraw.Invoke(Game, new object[] { time });
            Note();
        }
    }

    /// <summary>Draws a frame as the game does, without presenting it, and reads back the given area.</summary>
    public Color[] DrawFrame(Rectangle area)
    {
        draw.Invoke(Game, new object[] { new GameTime(total, TimeSpan.FromMilliseconds(FrameMs)) });
        Color[] pixels = new Color[area.Width * area.Height];
        Game.GraphicsDevice.GetBackBufferData(area, pixels, 0, pixels.Length);
        return pixels;
    }

    /// <summary>Steps until the condition holds; fails after the given number of game seconds.</summary>
    public void StepUntil(Func<bool> done, double seconds = 30)
    {
        for (int i = 0; i < seconds * 1000 / FrameMs; i++)
        {
            if (done())
                return;
            Step();
        }
        Assert.True(done(), "timed out; screens seen: " + string.Join(", ", ScreensSeen) + "; dialog: " + Dialog);
    }

    public void Press(Keys key)
    {
        keys.Add(key);
        Step();
        keys.Remove(key);
        Step();
    }

    bool started;

    /// <summary>
    /// The first call plays the start through to the title (Space on the start screen); later
    /// calls change to the title as the game's screens do. Returns once the title's load is done.
    /// </summary>
    public void ToTitle()
    {
        if (!started)
        {
            StepUntil(() => Screen is M3Game.StartScreen, 60);
            Press(Keys.Space);
            started = true;
        }
        else
        {
            Game.changeScreen("titlescreen", null);
        }
        StepUntil(() => Screen is TitleScreen && TopDialog == null);
    }

    /// <summary>On the title, moves the menu's selection to the item with Left or Right and presses A.</summary>
    public void TitlePick(string item)
    {
        string[] items = { "Help", "Options", "Start", "Credits", "Exit" };
        StepUntil(() => Screen is TitleScreen && TopDialog == null);
        object menu = Get(Screen, "tMenu");
        int selected = (int)Get(menu, "selectedIndex");
        int wanted = Array.IndexOf(items, item);
        for (; selected < wanted; selected++) Press(Keys.Right);
        for (; selected > wanted; selected--) Press(Keys.Left);
        Press(Keys.A);
    }

    /// <summary>From the title: Start, then A on the map with the cursor on the given level.</summary>
    public void ToLevel(int index)
    {
        ToTitle();
        Game.gameLevels[index].unlocked = true;
        Game.gameLevels.currentLevelIndex = index;
        TitlePick("Start");
        StepUntil(() => Screen is hbMapScreen);
        Step(30);
        Press(Keys.A);
        StepUntil(() => Screen is Match3Game.Match3);
    }

    /// <summary>ToLevel, then waits for play to begin and closes the level's tip, if it has one.</summary>
    public Level Play(int index)
    {
        ToLevel(index);
        return BeginPlay();
    }

    /// <summary>In a level: waits for play to begin and closes the level's tip, if it has one.</summary>
    public Level BeginPlay()
    {
        GameDialog inGame = Game.getDialog("ingame");
        Level level = (Level)Get(inGame, "gameLevel");
        StepUntil(() => Get(inGame, "screenState").ToString() == "playing");
        Step();
        if (TopDialog is baseHintDialog)
            Press(Keys.A);
        Assert.Same(inGame, TopDialog);
        return level;
    }

    /// <summary>A dialog's text as one line: dialogs wrap their text when drawn.</summary>
    public static string Words(string text)
    {
        return System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ").Trim();
    }

    /// <summary>An item of the pause dialog's menu.</summary>
    public Aldanex.GUI.IMenuItem PauseItem(string name)
    {
        return ((Aldanex.GUI.Menu)Get(Game.getDialog("pause"), "tMenu")).getItem(name);
    }

    /// <summary>The code's own clear of the level being played: X (Z) with the right trigger (3) held.</summary>
    public void ClearLevel()
    {
        Hold(Keys.D3);
        Press(Keys.Z);
        Release(Keys.D3);
    }

    public void Hold(Keys key) { keys.Add(key); }
    public void Release(Keys key) { keys.Remove(key); }

    public void Dispose()
    {
        try { Directory.Delete(SaveRoot, true); } catch (IOException) { }
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
