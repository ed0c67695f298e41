/*
 * Checks the start sequence. Every splash, intro and loading screen comes before the title, Space
 * binds player one to the keyboard, and with no profile signed in a warning appears and no save
 * device is kept. Sign-in and storage state are restored afterwards for the tests that follow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Aldanex.Input;
using M3Game;
using Xunit;

[Collection("game")]
public class StartTests
{
    readonly GameFixture f;
    public StartTests(GameFixture fixture) { f = fixture; }

    [Fact]
    public void StartRunsSplashesIntroAndLoadingThenSpaceBindsTheKeyboardAndReachesTheTitle()
    {
        f.ToTitle();
        // The first entry is an empty name, recorded before any screen was shown.
        Assert.Equal(new[] { "", "SplashScreen", "SplashGreyScreen", "IntroScreen", "LoadingScreen", "StartScreen", "TitleScreen" },
            f.ScreensSeen.GetRange(0, 7));
        Assert.True(f.Game.gameInput.playerInputs[LogicalGamerIndex.One].KeyboardUser);
        Assert.Equal(PlayerIndex.One, LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
    }

    [Fact]
    public void WithoutASignedInProfileTheStartScreenWarnsThatProgressIsNotSaved()
    {
        f.ToTitle();
        Gamer.SignedInGamers.SignOut(PlayerIndex.One);
        try
        {
            f.Step();
            f.Press(Keys.A);
            // Going back to the start screen and pressing Space with no profile signed in raises
            // the warning; after OK the title has no save device.
            f.Game.changeScreen("startscreen", null);
            f.Press(Keys.Space);
            OkDialog warning = Assert.IsType<OkDialog>(f.TopDialog);
            Assert.Equal("Progress will not be saved until you sign into a profile", GameFixture.Words(warning.text));
            f.Press(Keys.A);
            f.StepUntil(() => f.Screen is TitleScreen && f.TopDialog == null);
            Assert.Null(f.Game.playerSave);
            Assert.Equal(Game1.storageDeviceState.selectedNothing, f.Game.storageState);
        }
        finally
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
            f.Game.storageState = Game1.storageDeviceState.nothing;
        }
    }
}
