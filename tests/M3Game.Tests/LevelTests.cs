/*
 * Plays levels through the shared game fixture and checks the rules a level enforces. These cover
 * what level 0's file lays out, whether a swap is kept or undone, how runs score and refill, and
 * how a highlighted piece draws over masked cells. They also cover what a match does to paint and
 * ice, when hints and board refreshes come, and what clearing or pausing the level does. Each test
 * gets a Level from f.Play, shapes the grid with the Board helpers, then drives it only by key
 * presses and frame steps. StepUntil waits wherever an outcome takes several frames of animation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Aldanex.GUI;
using Match3;
using Xunit;

[Collection("game")]
public class LevelTests
{
    readonly GameFixture f;
    public LevelTests(GameFixture fixture) { f = fixture; }

    /// <summary>
    /// True when no unmasked cell is empty; masked cells are not checked, so gaps in them still
    /// count as full.
    /// </summary>
    bool Full(Level l)
    {
        for (int x = 0; x < l.LEVEL_WIDTH; x++)
            for (int y = 0; y < l.LEVEL_HEIGHT; y++)
                if (!l.isMasked(x, y) && l.getGameGrid(x, y) == null)
                    return false;
        return true;
    }

    [Fact]
    public void PlayingALevelLoadsItsFileSwapsMatchesScoresAndRefills()
    {
        Level l = f.Play(0);
        // These counts and flags come from level 0's file, so they change with that level's
        // layout.
        Assert.Equal(21, l.countPainted());
        Assert.True(l.isDoublePainted(4, 5));
        Assert.True(l.isFrozen(6, 8));
        Assert.True(l.isMasked(1, 1));
        Assert.False(l.isMasked(2, 1));
        Assert.Equal("pudding", Board.At(l, 2, 1).data.name);
        Assert.Equal("star", Board.At(l, 10, 1).data.name);

        // In this layout, moving (7, 5) left completes a three-piece row run through (5, 5); the
        // piece above it is kept to watch it fall in.
        Board.RowRunOneSwapAway(l);
        Match3Piece above = Board.At(l, 5, 4);
        f.Step();
        Board.Swap(f, l, 7, 5, Keys.Left);
        f.StepUntil(() => l.currentScore > 0);
        // Three pieces score 15, the same length × (length − 2) × 5 form that the scoring test
        // checks with four pieces.
        Assert.Equal(15, l.currentScore);
        Assert.Equal(1, l.matches);
        // Refill first drops the piece above into the cleared cell; the test then waits until the
        // grid is full and nothing moves.
        f.StepUntil(() => ReferenceEquals(l.getGameGrid(5, 5), above));
        f.StepUntil(() => Full(l) && !l.piecesActive);
    }

    /// <summary>Swaps, then returns the score the pieces of the resulting match add when they die.</summary>
    int ScoreOfSwap(Level l, int x, int y, Keys direction)
    {
        int before = l.currentScore;
        f.Step();
        Board.Swap(f, l, x, y, direction);
        // Waits for the first change in score, so the result is whatever the score moved by on
        // that step.
        f.StepUntil(() => l.currentScore != before);
        return l.currentScore - before;
    }

    [Fact]
    public void ScoringCountsRunLengthAndCrossingRuns()
    {
        Level l = f.Play(0);
        Board.FillStill(l);
        Board.Put(l, 3, 3, "first");
        Board.Put(l, 4, 3, "first");
        Board.Put(l, 5, 3, "second");
        Board.Put(l, 6, 3, "first");
        Board.Put(l, 5, 2, "first");
        // Moving (5, 2) down puts a "first" at (5, 3), giving a four-piece run from x 3 to 6 in
        // row 3: 4 × (4 − 2) × 5 = 40.
        Assert.Equal(4 * (4 - 2) * 5, ScoreOfSwap(l, 5, 2, Keys.Down));
        Assert.Equal(1, l.matches);
        f.StepUntil(() => !l.piecesActive);

        Board.FillStill(l);
        // Moving (6, 5) down lands a "first" at (6, 6), closing row 6 (x 5..7) and column 6 (y
        // 6..8) at once: five distinct pieces, two matches.
        Board.Put(l, 5, 6, "first");
        Board.Put(l, 7, 6, "first");
        Board.Put(l, 6, 7, "first");
        Board.Put(l, 6, 8, "first");
        Board.Put(l, 6, 5, "first");
        Board.Put(l, 6, 6, "second");
        int matches = l.matches;
        // Two runs at once: each of the five pieces scores its run's 5 plus 5 for the second run.
        Assert.Equal(5 * (5 + 5), ScoreOfSwap(l, 6, 5, Keys.Down));
        Assert.Equal(matches + 2, l.matches);
    }

    [Fact]
    public void ASwapThatMakesNoRunGoesBack()
    {
        Level l = f.Play(0);
        Board.FillStill(l);
        // A still board has no run to make, so the pair should swap and come back.
        Match3Piece left = Board.At(l, 5, 5), right = Board.At(l, 6, 5);
        f.Step();
        Board.Swap(f, l, 5, 5, Keys.Right);
        // Waiting for movement to start, then to stop, shows the swap was animated before it was
        // undone.
        f.StepUntil(() => l.piecesActive);
        f.StepUntil(() => !l.piecesActive);
        Assert.True(ReferenceEquals(left, l.getGameGrid(5, 5)));
        Assert.True(ReferenceEquals(right, l.getGameGrid(6, 5)));
        Assert.Equal(0, l.currentScore);
        Assert.Equal(0, l.matches);
    }

    /// <summary>A highlighted piece's glow swaps the batch; pieces drawn after it stay out of masked cells.</summary>
    [Fact]
    public void PiecesInMaskedCellsStayHiddenAfterAHighlightedPiece()
    {
        Level l = f.Play(0);
        Board.CursorTo(f, l, 9, 9);
        f.Press(Keys.A);
        Match3Piece selected = Board.At(l, 9, 9);
        Assert.True(selected.highlighted);
        // Takes the first piece in draw order after the highlighted one that sits in a masked
        // cell, then draws that cell's area with and without it; equal pixels mean it drew
        // nothing.
        List<Match3Piece> pieces = (List<Match3Piece>)GameFixture.Get(l, "gamePieces");
        int index = pieces.FindIndex(pieces.IndexOf(selected) + 1, m => l.isMasked(m.gridX, m.gridY));
        Match3Piece masked = pieces[index];
        Rectangle cell = Match3Piece.getRect(l, masked.gridX, masked.gridY, 0, 0);
        Color[] drawn = f.DrawFrame(cell);
        pieces.RemoveAt(index);
        Color[] without = f.DrawFrame(cell);
        pieces.Insert(index, masked);
        Assert.Equal(without, drawn);
    }

    [Fact]
    public void MatchesClearPaintCrackArmourAndThawIceAndIceHoldsItsPiece()
    {
        Level l = f.Play(0);
        Board.ColumnRunOneSwapAway(l);
        // Cell flags set directly on column 5, which the swap below completes: plain paint, double
        // paint, and ice over paint.
        l.levelData[5, 5].painted = true;
        l.levelData[5, 6].doublePaint = true;
        l.levelData[5, 7].frozen = true;
        l.levelData[5, 7].painted = true;
        f.Step();

        // A piece on ice can not be picked up.
        Board.CursorTo(f, l, 5, 7);
        f.Press(Keys.A);
        f.Press(Keys.Up);
        Assert.False(Board.At(l, 5, 7).highlighted);

        // One layer comes off each matched cell: plain paint goes, double paint drops to single,
        // and ice thaws while the paint under it stays.
        Board.Swap(f, l, 4, 5, Keys.Right);
        f.StepUntil(() => l.currentScore > 0);
        Assert.False(l.isPainted(5, 5));
        Assert.True(l.isPainted(5, 6));
        Assert.False(l.isDoublePainted(5, 6));
        Assert.False(l.isFrozen(5, 7));
        Assert.True(l.isPainted(5, 7));
    }

    [Fact]
    public void AHintShowsAfterTenIdleSecondsOrAtOnceOnY()
    {
        Level l = f.Play(0);
        Board.RowRunOneSwapAway(l);
        hint theHint = (hint)GameFixture.Get(l, "theHint");
        f.Step();
        Assert.Equal(direction.none, theHint.cDir);
        // Nothing shows after about 9.5 idle seconds, a hint shows one second later; it names (6,
        // 5) moving right, the swap this layout was built for.
        f.Step(9500 / GameFixture.FrameMs);
        Assert.Equal(direction.none, theHint.cDir);
        f.Step(1000 / GameFixture.FrameMs);
        Assert.Equal(direction.right, theHint.cDir);
        Assert.Equal(6, theHint.gridX);
        Assert.Equal(5, theHint.gridY);

        Board.Swap(f, l, 6, 5, Keys.Right);
        f.StepUntil(() => l.currentScore > 0);
        Assert.Equal(direction.none, theHint.cDir);
        f.StepUntil(() => !l.piecesActive);
        Board.FillStill(l);
        // A column at x 5 with its gap at y 5; X asks for a hint at once, and it points at (5, 5)
        // moving down.
        Board.Put(l, 5, 3, "first");
        Board.Put(l, 5, 4, "first");
        Board.Put(l, 5, 6, "first");
        f.Step();
        f.Press(Keys.X);
        Assert.Equal(direction.down, theHint.cDir);
        Assert.Equal(5, theHint.gridX);
        Assert.Equal(5, theHint.gridY);
    }

    [Fact]
    public void ABoardWithNoMovesAndNoPowerUpIsRefreshed()
    {
        Level l = f.Play(0);
        Board.FillStill(l);
        Match3Piece old = Board.At(l, 5, 5);
        f.Step();
        // With no moves, one step starts a countdown and a scaling decal; the board is replaced
        // between about 0.9 and 1.1 seconds later, with one piece per grid cell.
        Assert.True((int)GameFixture.Get(l, "levelCountdown") > 0);
        Assert.Contains((decalManager)GameFixture.Get(l, "decals"), d => d is ScaleImageDecal);
        f.Step(900 / GameFixture.FrameMs);
        Assert.Same(old, Board.At(l, 5, 5));
        f.Step(200 / GameFixture.FrameMs);
        Assert.NotSame(old, Board.At(l, 5, 5));
        Assert.Equal(l.LEVEL_WIDTH * l.LEVEL_HEIGHT, ((List<Match3Piece>)GameFixture.Get(l, "gamePieces")).Count);
    }

    [Fact]
    public void ClearingTheLevelShowsItsResultsAndAUnlocksTheNextLevelSavesAndReturnsToTheMap()
    {
        Level l = f.Play(0);
        // Level 1 is locked first so its unlocking can only come from this clear.
        f.Game.gameLevels[1].unlocked = false;
        f.Step(60);
        // X alone is not the clear: the right trigger has its own key.
        f.Press(Keys.Z);
        Assert.NotEqual(0, l.countPainted());
        f.ClearLevel();
        Assert.Equal(0, l.countPainted());
        // The results dialog copies the level's number, score, matches and seconds.
        f.StepUntil(() => f.Dialog == "levelComplete");
        Assert.Equal(0, LevelCompleteDialog.cLevel);
        Assert.Equal(l.currentScore, LevelCompleteDialog.cScore);
        Assert.Equal(l.matches, LevelCompleteDialog.cMatches);
        Assert.Equal(l.levelSeconds, LevelCompleteDialog.cTime);
        Assert.True(l.levelSeconds >= 1);
        // A on the results returns to the map, sets the cursor and current level to 1, and writes
        // both save files.
        f.Press(Keys.A);
        f.StepUntil(() => f.Screen is hbMapScreen);
        Assert.True(f.Game.gameLevels[1].unlocked);
        Assert.Equal(1, f.Game.gameLevels.currentLevelIndex);
        Assert.Equal(1, (int)GameFixture.Get(f.Screen, "cLevel"));
        System.Xml.Linq.XDocument saved = System.Xml.Linq.XDocument.Load(f.SaveFile("levelData.xml"));
        Assert.Contains(saved.Root.Elements("levelSaveInfo"),
            e => (string)e.Element("levelNumber") == "1" && (string)e.Element("completed") == "true");
        Assert.Contains("<currentLevel>1</currentLevel>", File.ReadAllText(f.SaveFile("userData.xml")));
    }

    [Fact]
    public void PauseStopsPlayAndItsMenuResumesOpensOptionsAndHelpAndExitsAfterYes()
    {
        Level l = f.Play(0);
        f.Press(Keys.Space);
        Assert.Equal("pause", f.Dialog);
        // The level clock stands still while the pause dialog is up.
        int millis = (int)GameFixture.Get(l, "levelMillis");
        f.Step(50);
        Assert.Equal(millis, (int)GameFixture.Get(l, "levelMillis"));
        // Here one Down then A resumes; in the paid-game test, where the purchase item is hidden,
        // A alone does.
        f.Press(Keys.Down);
        f.Press(Keys.A);
        Assert.Equal("ingame", f.Dialog);

        // The later presses rely on the pause menu keeping its selection after a dialog above it
        // closes: options, then help, then the exit item.
        f.Press(Keys.Space);
        f.Press(Keys.Down);
        f.Press(Keys.Down);
        f.Press(Keys.A);
        Assert.Equal("options", f.Dialog);
        f.Press(Keys.Space);
        Assert.Equal("pause", f.Dialog);
        f.Press(Keys.Down);
        f.Press(Keys.A);
        Assert.Equal("help", f.Dialog);
        f.Press(Keys.A);
        Assert.Equal("pause", f.Dialog);
        f.Press(Keys.Down);
        f.Press(Keys.A);
        Assert.IsType<YesNoDialog>(f.TopDialog);
        // Down then A answers No and returns to pause; A reopens the question and A again
        // confirms, leaving for the title.
        f.Press(Keys.Down);
        f.Press(Keys.A);
        Assert.Equal("pause", f.Dialog);
        f.Press(Keys.A);
        f.Press(Keys.A);
        f.StepUntil(() => f.Screen is TitleScreen);
    }
}
