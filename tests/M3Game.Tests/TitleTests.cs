/*
 * Checks the title menu. Help, Options and Credits open and close with A, Space or S, dialogs
 * above the title keep its menu from moving, and the options sliders change volumes while open and
 * write them when closed.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex.Audio;
using Aldanex.GUI;
using Match3;
using Xunit;

[Collection("game")]
public class TitleTests
{
    readonly GameFixture f;
    public TitleTests(GameFixture fixture) { f = fixture; }

    [Fact]
    public void TitleMenuOpensHelpOptionsAndCreditsAndStartsTheMap()
    {
        f.ToTitle();
        f.TitlePick("Help");
        Assert.Equal("help", f.Dialog);
        f.Press(Keys.A);
        Assert.Null(f.TopDialog);
        f.TitlePick("Options");
        Assert.Equal("options", f.Dialog);
        f.Press(Keys.Space);
        Assert.Null(f.TopDialog);
        f.TitlePick("Credits");
        Assert.Equal("credits", f.Dialog);
        f.Press(Keys.S);
        Assert.Null(f.TopDialog);
        f.TitlePick("Start");
        f.StepUntil(() => f.Screen is hbMapScreen);
    }

    [Fact]
    public void DialogsAboveTheTitleHoldItsMenuAndCloseWithAOrB()
    {
        f.ToTitle();
        f.TitlePick("Help");
        // Right while help is open leaves the title menu on its first item.
        f.Press(Keys.Right);
        f.Press(Keys.S);
        Assert.Null(f.TopDialog);
        Assert.Equal(0, (int)GameFixture.Get(GameFixture.Get(f.Screen, "tMenu"), "selectedIndex"));
        f.TitlePick("Credits");
        f.Press(Keys.A);
        Assert.Null(f.TopDialog);
    }

    static float EffectsVolume(GameFixture f)
    {
        object effects = GameFixture.Get(f.Game.audioComponent, "effects");
        return ((float[])GameFixture.Get(effects, "_volume"))[0];
    }

    [Fact]
    public void OptionsSlidersSetSoundAndMusicVolumesLiveAndClosingSavesThem()
    {
        f.ToTitle();
        Instance.Manager.soundVolume = 70;
        Instance.Manager.musicVolume = 50;
        f.TitlePick("Options");
        // Each step moves a volume by 10: sound 70 → 50 gives an effects volume of 0.5, and music
        // 50 → 60 brings MediaPlayer.Volume to 0.6 × 0.4 over later frames.
        f.Press(Keys.Left);
        f.Press(Keys.Left);
        Assert.Equal(50, Instance.Manager.soundVolume);
        Assert.Equal(0.5f, EffectsVolume(f), 3);
        f.Press(Keys.Down);
        f.Press(Keys.Right);
        Assert.Equal(60, Instance.Manager.musicVolume);
        f.StepUntil(() => Math.Abs(MediaPlayer.Volume - 0.6f * 0.4f) < 0.001f);
        f.Press(Keys.Down);
        // The last item closes the dialog and writes both volumes to playerInfo and userData.xml.
        f.Press(Keys.A);
        Assert.Null(f.TopDialog);
        Assert.Equal(50, f.Game.playerInfo.sound);
        Assert.Equal(60, f.Game.playerInfo.volume);
        string saved = System.IO.File.ReadAllText(f.SaveFile("userData.xml"));
        Assert.Contains("<volume>60</volume>", saved);
        Assert.Contains("<sound>50</sound>", saved);
    }
}
