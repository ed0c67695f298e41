/*
 * Checks how save data moves between the files and the game. It covers loading at the title,
 * writing after a level clear and after options, reporting and deleting a corrupt level file, and
 * the two ways the device selector reports no device. It also covers running with no device or no
 * profile, where nothing is written. Tests that change sign-in or storage state reset them in
 * finally blocks so later tests start from storageDeviceState.nothing.
 */
using System.Collections.Generic;
using System.IO;
using Aldanex.Gamestate;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Aldanex.Audio;
using M3Game;
using Xunit;

[Collection("game")]
public class SaveTests
{
    readonly GameFixture f;
    public SaveTests(GameFixture fixture) { f = fixture; }

    /// <summary>
    /// Creates the save folder first, since a test may have deleted its files.
    /// </summary>
    void Write(string file, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(f.SaveFile(file)));
        File.WriteAllText(f.SaveFile(file), text);
    }

    [Fact]
    public void TheTitleLoadsSavedLevelsVolumesAndCurrentLevel()
    {
        f.ToTitle();
        // With levelData.xml gone, loading leaves the in-memory lock on level 3 as it was.
        File.Delete(f.SaveFile("levelData.xml"));
        f.Game.gameLevels[3].unlocked = false;
        f.ToTitle();
        Assert.False(f.Game.gameLevels[3].unlocked);

        Write("userData.xml", "<?xml version=\"1.0\"?><playerData><volume>30</volume><sound>40</sound><currentLevel>3</currentLevel></playerData>");
        Write("levelData.xml", "<?xml version=\"1.0\"?><ArrayOfLevelSaveInfo><levelSaveInfo><levelNumber>3</levelNumber><completed>true</completed></levelSaveInfo></ArrayOfLevelSaveInfo>");
        f.ToTitle();
        Assert.True(f.Game.gameLevels[3].unlocked);
        Assert.Equal(3, f.Game.gameLevels.currentLevelIndex);
        Assert.Equal(30, Instance.Manager.musicVolume);
        Assert.Equal(40, Instance.Manager.soundVolume);
    }

    [Fact]
    public void SavedProgressAndOptionsAreReadBackOnTheNextStart()
    {
        f.Play(0);
        f.Game.gameLevels[1].unlocked = false;
        f.ClearLevel();
        f.StepUntil(() => f.Dialog == "levelComplete");
        f.Press(Keys.A);
        f.StepUntil(() => f.Screen is hbMapScreen);
        f.ToTitle();
        Instance.Manager.soundVolume = 80;
        f.TitlePick("Options");
        // Sound goes from 80 to 70; Down twice and A close the options, which writes it.
        f.Press(Keys.Left);
        f.Press(Keys.Down);
        f.Press(Keys.Down);
        f.Press(Keys.A);

        // The next start: what this run changed in memory is forgotten, the files are read.
        f.Game.gameLevels[1].unlocked = false;
        f.Game.gameLevels.currentLevelIndex = 0;
        Instance.Manager.soundVolume = 100;
        f.ToTitle();
        Assert.True(f.Game.gameLevels[1].unlocked);
        Assert.Equal(1, f.Game.gameLevels.currentLevelIndex);
        Assert.Equal(70, Instance.Manager.soundVolume);
    }

    [Fact]
    public void CorruptLevelDataIsReportedAndOkDeletesIt()
    {
        f.ToTitle();
        // An OK dialog draws its text wrapped, with no newline left at its end, even an empty text.
        f.Game.pushDialog(new OkDialog(""));
        f.Step(4);
        f.Press(Keys.A);
        Write("levelData.xml", "this is not a save");
        // Returning to the title reloads the save, and the unreadable file brings up the error
        // dialog.
        f.Game.changeScreen("titlescreen", null);
        f.StepUntil(() => f.TopDialog is OkDialog);
        f.Step(4);
        Assert.False(((OkDialog)f.TopDialog).text.EndsWith("\n"));
        Assert.Equal("Error, data seems to be corrupt, it will have to be deleted", GameFixture.Words(((OkDialog)f.TopDialog).text));
        f.Press(Keys.A);
        Assert.Null(f.TopDialog);
        Assert.False(File.Exists(f.SaveFile("levelData.xml")));
    }

    class Heard : GameDialog
    {
        /// <summary>
        /// Collects every message the dialog under test sends to it.
        /// </summary>
        public List<string> messages = new List<string>();
        protected override void processMessage(string message) { messages.Add(message); }
    }

    [Fact]
    public void TheDeviceSelectorReportsNoDeviceWhenCancelledOrWhenTheChosenOneIsGone()
    {
        f.ToTitle();
        Heard heard = new Heard();
        try
        {
            // The device chosen before is gone when the selector shows again.
            f.Game.playerSave.CancelSelector();
            f.Game.storageState = Game1.storageDeviceState.selectedStorage;
            // The second argument receives the dialog's messages; each scenario must send one
            // "nodeviceselected".
            f.Game.pushDialog(new DeviceSelectDialog(), heard);
            f.Step(2);
            // The player backs out of the selector.
            f.Game.storageState = Game1.storageDeviceState.nothing;
            f.Game.pushDialog(new DeviceSelectDialog(), heard);
            f.Game.playerSave.CancelSelector();
            f.Step(2);
            Assert.Null(f.TopDialog);
            Assert.Equal(new[] { "nodeviceselected", "nodeviceselected" }, heard.messages);
        }
        finally
        {
            f.Game.storageState = Game1.storageDeviceState.nothing;
        }
    }

    [Fact]
    public void WithoutADeviceNothingIsWrittenAndTheGameGoesOn()
    {
        f.ToTitle();
        try
        {
            // The player backs out of the device selector.
            f.Game.playerSave.CancelSelector();
            // Cancelling the selector records that no device was chosen.
            Assert.Equal(Game1.storageDeviceState.selectedNothing, f.Game.storageState);
            File.Delete(f.SaveFile("userData.xml"));
            File.Delete(f.SaveFile("levelData.xml"));
            f.ToTitle();
            f.TitlePick("Options");
            f.Press(Keys.Space);
            f.Play(0);
            Assert.False(File.Exists(f.SaveFile("userData.xml")));

            f.Game.storageState = Game1.storageDeviceState.nothing;
            f.ToTitle();
            // With the state reset to nothing, reaching the title selects a device again.
            Assert.Equal(Game1.storageDeviceState.selectedStorage, f.Game.storageState);

            // Signed out mid-level: the level still completes, and nothing is saved.
            f.Play(0);
            Gamer.SignedInGamers.SignOut(PlayerIndex.One);
            File.Delete(f.SaveFile("userData.xml"));
            f.Press(Keys.A);
            f.ClearLevel();
            f.StepUntil(() => f.Dialog == "levelComplete");
            f.Press(Keys.A);
            f.StepUntil(() => f.Screen is hbMapScreen);
            Assert.False(File.Exists(f.SaveFile("userData.xml")));
            Assert.False(File.Exists(f.SaveFile("levelData.xml")));
        }
        finally
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
            f.Game.storageState = Game1.storageDeviceState.nothing;
        }
    }
}
