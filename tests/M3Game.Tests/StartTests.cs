using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("game")]
public class StartTests
{
    readonly GameFixture f;
    public StartTests(GameFixture fixture) { f = fixture; }

    [Fact]
    public void StartRunsSplashesIntroAndLoadingThenSpaceReachesTheTitle()
    {
        f.StepUntil(() => f.Screen is M3Game.StartScreen || f.Screen is TitleScreen, 60);
        if (f.Screen is M3Game.StartScreen)
        {
            f.Press(Keys.Space);
            f.StepUntil(() => f.Screen is TitleScreen);
        }
        Assert.Equal(new[] { "", "SplashScreen", "SplashGreyScreen", "IntroScreen", "LoadingScreen", "StartScreen", "TitleScreen" },
            f.ScreensSeen.GetRange(0, 7));
    }
}
