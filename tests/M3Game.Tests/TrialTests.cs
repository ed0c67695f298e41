/*
 * Checks what the game does in trial mode and when sign-in or the pad changes. In trial, Exit
 * passes through the nag and purchase answers that no Live account is signed in. The trial stops
 * after level index 6, and a paid game hides purchase, exits at once and completes at index 54.
 * Signing out drops the save device, and a pad player without a pad is asked to reconnect. Exit
 * requests, trial mode, sign-in and input bindings are put back so the shared game stays usable.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Aldanex.GUI;
using Aldanex.Input;
using M3Game;
using Xunit;

/// <summary>The trial, the store, sign-in and the pad: the GamerServices stand-in's answers as the game takes them.</summary>
[Collection("game")]
public class TrialTests
{
    readonly GameFixture f;
    public TrialTests(GameFixture fixture) { f = fixture; }

    bool ExitRequested
    {
        get { return (bool)GameFixture.Get(f.Game, "_shouldExit"); }
        set { typeof(Game).GetField("_shouldExit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f.Game, value); }
    }

    /// <summary>
    /// Fails unless the top dialog is an OK dialog, then returns its words.
    /// </summary>
    string OkText { get { return GameFixture.Words(Assert.IsType<OkDialog>(f.TopDialog).text); } }

    const string NotOnLive = "You need to be signed in with a valid account to purchase this game";

    [Fact]
    public void ExitInTrialGoesThroughTheNagThenQuits()
    {
        Assert.True(Guide.IsTrialMode);
        f.ToTitle();
        f.TitlePick("Exit");
        Assert.Equal("nag", f.Dialog);
        f.Press(Keys.A);
        f.StepUntil(() => f.Screen is Match3Game.GameExit);
        Assert.True(ExitRequested);
        // Cleared so the shared game is not left asking to exit.
        ExitRequested = false;
    }

    [Fact]
    public void PurchaseInTrialAnswersThatTheProfileIsNotSignedInToLive()
    {
        f.ToTitle();
        f.TitlePick("Exit");
        // On the nag, Space asks to purchase; with no Live account the OK answer appears, and A
        // returns to the nag.
        f.Press(Keys.Space);
        Assert.Equal(NotOnLive, OkText);
        f.Press(Keys.A);
        Assert.Equal("nag", f.Dialog);

        f.Play(0);
        f.Press(Keys.Space);
        Assert.True(f.PauseItem("purchase").visible);
        f.Press(Keys.A);
        Assert.Equal(NotOnLive, OkText);
        f.Press(Keys.A);
        Assert.Equal("pause", f.Dialog);
        Assert.True(Guide.IsTrialMode);
    }

    [Fact]
    public void FinishingLevelSevenInTrialShowsTheNagThenAsksForAPurchaseAndReturnsToTheTitle()
    {
        f.Play(6);
        // Level 7 stays locked: the trial stops after this level, and the purchase prompt returns
        // to the title.
        f.Game.gameLevels[7].unlocked = false;
        f.ClearLevel();
        f.StepUntil(() => f.Dialog == "nag");
        f.Press(Keys.A);
        Assert.Equal("You need to purchase the game to continue onto the remaining levels", OkText);
        f.Press(Keys.A);
        f.StepUntil(() => f.Screen is TitleScreen);
        Assert.False(f.Game.gameLevels[7].unlocked);
    }

    [Fact]
    public void PaidGameHasNoPurchaseItemExitsAtOnceAndItsLastLevelCompletesTheGame()
    {
        Guide.SetTrialMode(false);
        try
        {
            // Index 54 is played as the last level, so its clear shows gamecomplete instead of the
            // map.
            f.Play(54);
            f.Press(Keys.Space);
            f.Step();
            Assert.False(f.PauseItem("purchase").visible);
            f.Press(Keys.A);
            Assert.Equal("ingame", f.Dialog);
            f.ClearLevel();
            f.StepUntil(() => f.Dialog == "gamecomplete");
            f.Press(Keys.A);
            f.StepUntil(() => f.Screen is TitleScreen);

            f.ToTitle();
            f.TitlePick("Exit");
            f.StepUntil(() => f.Screen is Match3Game.GameExit);
            Assert.True(ExitRequested);
            ExitRequested = false;
        }
        finally
        {
            Guide.SetTrialMode(true);
        }
    }

    [Fact]
    public void SigningOutDropsTheSaveDeviceAndWarnsThatProgressIsNoLongerSaved()
    {
        f.Play(0);
        EasyStorage.PlayerSaveDevice device = f.Game.playerSave;
        // The save device is a game component while signed in, and sign-out removes it.
        Assert.Contains(device, f.Game.Components);
        try
        {
            Gamer.SignedInGamers.SignOut(PlayerIndex.One);
            Assert.Equal("Progress will no longer be saved!", OkText);
            Assert.Null(f.Game.playerSave);
            Assert.DoesNotContain(device, f.Game.Components);
            Assert.Equal(Game1.storageDeviceState.selectedNothing, f.Game.storageState);
            f.Press(Keys.A);
            Assert.Equal("ingame", f.Dialog);
        }
        finally
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
            f.Game.storageState = Game1.storageDeviceState.nothing;
        }
    }

    [Fact]
    public void APadPlayerWithNoPadConnectedIsAskedToReconnectIt()
    {
        f.ToTitle();
        try
        {
            // False makes player one a pad user; with no pad connected the unplugged dialog opens,
            // the game pauses, and A does not close it.
            f.Game.gameInput.setLogicalPlayer(LogicalGamerIndex.One, PlayerIndex.One, false);
            f.Step();
            Assert.Equal("unplugged", f.Dialog);
            f.Step();
            Assert.True(f.Game.paused);
            f.Press(Keys.A);
            Assert.Equal("unplugged", f.Dialog);
        }
        finally
        {
            // Player one takes the keyboard again; its Start closes the dialog as a pad's would.
            f.Game.gameInput.setLogicalPlayer(LogicalGamerIndex.One, PlayerIndex.One, true);
        }
        // Space from the keyboard now closes the unplugged dialog.
        f.Press(Keys.Space);
        Assert.Null(f.TopDialog);
    }
}
