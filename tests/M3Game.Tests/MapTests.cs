/*
 * Drives the level map from the title: the cursor moves only over unlocked levels, S goes back to
 * the title, and A starts the level under the cursor and saves it as the current level. Locks and
 * the starting index are set in memory before Start so each run begins from a known map.
 */
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("game")]
public class MapTests
{
    readonly GameFixture f;
    public MapTests(GameFixture fixture) { f = fixture; }

    int Cursor { get { return (int)GameFixture.Get(f.Screen, "cLevel"); } }

    [Fact]
    public void MapMovesOverUnlockedLevelsStopsAtLockedOnesPlaysWithAAndGoesBackWithS()
    {
        f.ToTitle();
        // Levels 0 to 2 are open, so the cursor stops at 2 and stops at 0 going left.
        for (int i = 0; i < f.Game.gameLevels.levelCount; i++)
            f.Game.gameLevels[i].unlocked = i <= 2;
        f.Game.gameLevels.currentLevelIndex = 0;
        f.TitlePick("Start");
        f.StepUntil(() => f.Screen is hbMapScreen);
        f.Press(Keys.Right);
        f.Press(Keys.Right);
        Assert.Equal(2, Cursor);
        f.Press(Keys.Right);
        Assert.Equal(2, Cursor);
        f.Press(Keys.Left);
        f.Press(Keys.Left);
        f.Press(Keys.Left);
        Assert.Equal(0, Cursor);
        f.Press(Keys.S);
        f.StepUntil(() => f.Screen is TitleScreen);

        f.TitlePick("Start");
        f.StepUntil(() => f.Screen is hbMapScreen);
        // Right then A plays level 1, which is written to userData.xml as the current level.
        f.Press(Keys.Right);
        f.Press(Keys.A);
        f.StepUntil(() => f.Screen is Match3Game.Match3);
        Assert.Equal(1, f.Game.gameLevels.currentLevelIndex);
        Assert.Equal(1, ((Level)GameFixture.Get(f.Game.getDialog("ingame"), "gameLevel")).levelNumber);
        Assert.Contains("<currentLevel>1</currentLevel>", File.ReadAllText(f.SaveFile("userData.xml")));
    }

    [Fact]
    public void ALockedLevelDoesNotPlay()
    {
        f.ToTitle();
        f.Game.gameLevels[0].unlocked = true;
        f.Game.gameLevels[1].unlocked = false;
        f.Game.gameLevels.currentLevelIndex = 1;
        f.TitlePick("Start");
        f.StepUntil(() => f.Screen is hbMapScreen);
        // The map opens on locked level 1, and A leaves the map in place.
        f.Press(Keys.A);
        f.Step(40);
        Assert.IsType<hbMapScreen>(f.Screen);
    }
}
