/*
 * Places each power-up on a still board at (6, 5), picks it, and checks what it clears or changes,
 * with and without a full bonus gauge. Use builds the board and presses A, and UseOn finishes the
 * power-ups that wait for a target cell. Gauge and Entities read the panel's gauge and the level's
 * entity list by name to check the side effects.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("game")]
public class PowerUpTests
{
    readonly GameFixture f;
    public PowerUpTests(GameFixture fixture) { f = fixture; }

    static int Gauge(Level l) { return (int)GameFixture.Get(l.thePanel, "gaugeLevel"); }

    static int Entities(Level l) { return ((List<levelEntity>)GameFixture.Get(l, "entities")).Count; }

    /// <summary>
    /// True when every unmasked cell in the inclusive rectangle is empty.
    /// </summary>
    static bool Cleared(Level l, int x0, int y0, int x1, int y1)
    {
        for (int x = x0; x <= x1; x++)
            for (int y = y0; y <= y1; y++)
                if (!l.isMasked(x, y) && Board.At(l, x, y) != null)
                    return false;
        return true;
    }

    /// <summary>Lays a still board with the power-up at (6, 5), then picks it with A.</summary>
    Level Use(string power, bool fullGauge, System.Action<Level> setup = null)
    {
        Level l = f.Play(0);
        Board.FillStill(l);
        Board.Put(l, 6, 5, power);
        if (setup != null)
            setup(l);
        if (fullGauge)
            l.thePanel.addToGauge(120);
        f.Step();
        Board.CursorTo(f, l, 6, 5);
        Assert.Equal(fullGauge, l.bonusReady);
        f.Press(Keys.A);
        return l;
    }

    [Fact]
    public void MagicPiecesFillTheBonusGaugeUntilItIsReady()
    {
        Level l = f.Play(0);
        Board.RowRunOneSwapAway(l);
        Board.At(l, 5, 5).magicPiece = true;
        f.Step();
        Assert.Equal(0, Gauge(l));
        Board.Swap(f, l, 7, 5, Keys.Left);
        f.StepUntil(() => l.currentScore > 0);
        // The magic piece adds 100 to the run's 15, and a few frames later 20 to the gauge; 20 +
        // 90 + 30 would be 140, but the gauge stops at 120, the ready level.
        Assert.Equal(15 + 100, l.currentScore);
        f.StepUntil(() => Gauge(l) > 0, 5);
        Assert.Equal(20, Gauge(l));
        Assert.False(l.bonusReady);
        l.thePanel.addToGauge(90);
        Assert.Equal(110, Gauge(l));
        l.thePanel.addToGauge(30);
        Assert.Equal(120, Gauge(l));
        Assert.True(l.bonusReady);
    }

    [Fact]
    public void PuddingBlastsTheCellsAroundItAndWiderWithAFullGaugeWhichItEmpties()
    {
        Level l = Use("pudding", false);
        // Without a full gauge the pudding clears the 3 × 3 block around (6, 5); with it, the 5 ×
        // 5 block, and the gauge is spent.
        Assert.True(Cleared(l, 5, 4, 7, 6));
        Assert.NotNull(Board.At(l, 8, 5));
        Assert.NotNull(Board.At(l, 6, 3));

        l = Use("pudding", true);
        Assert.True(Cleared(l, 4, 3, 8, 7));
        Assert.NotNull(Board.At(l, 9, 5));
        Assert.Equal(0, Gauge(l));
    }

    [Fact]
    public void CrackersClearTheirRowOrColumnAndThreeWithAFullGauge()
    {
        Level l = Use("crackerh", false);
        Assert.True(Cleared(l, 0, 5, 12, 5));
        Assert.NotNull(Board.At(l, 6, 4));
        // One cleared line leaves two entities, three lines leave six.
        Assert.Equal(2, Entities(l));

        l = Use("crackerv", false);
        Assert.True(Cleared(l, 6, 0, 6, 12));
        Assert.NotNull(Board.At(l, 5, 5));

        l = Use("crackerh", true);
        Assert.True(Cleared(l, 0, 4, 12, 6));
        Assert.NotNull(Board.At(l, 6, 3));
        Assert.Equal(6, Entities(l));
        Assert.Equal(0, Gauge(l));

        l = Use("crackerv", true);
        Assert.True(Cleared(l, 5, 0, 7, 12));
        Assert.NotNull(Board.At(l, 4, 5));
    }

    [Fact]
    public void SnowmanClearsPaintAroundItselfAndIsUsedUp()
    {
        Level l = f.Play(0);
        Board.FillStill(l);
        for (int x = 4; x <= 8; x++)
            for (int y = 3; y <= 7; y++)
                l.levelData[x, y].painted = true;
        Board.Put(l, 6, 5, "snowman");
        Match3Piece neighbour = Board.At(l, 5, 5);
        f.Step();
        Board.CursorTo(f, l, 6, 5);
        f.Press(Keys.A);
        for (int x = 4; x <= 8; x++)
            for (int y = 3; y <= 7; y++)
                Assert.Equal(x < 5 || x > 7 || y < 4 || y > 6, l.isPainted(x, y));
        Assert.Null(Board.At(l, 6, 5));
        Assert.Same(neighbour, Board.At(l, 5, 5));
    }

    /// <summary>A power-up armed by A is used by A on the cell picked next.</summary>
    void UseOn(Level l, int x, int y)
    {
        // The armed piece stays highlighted until a target is picked, and its own cell is empty
        // afterwards.
        Assert.True(Board.At(l, 6, 5).highlighted);
        Board.CursorTo(f, l, x, y);
        f.Press(Keys.A);
        Assert.Null(Board.At(l, 6, 5));
    }

    [Fact]
    public void StarSnowballAndMatchAreArmedThenUsedOnTheCellPickedNext()
    {
        // The star thaws and removes the target's piece; match thaws but keeps it, and snowball
        // removes paint but keeps it.
        Level l = Use("star", false, b => b.levelData[8, 7].frozen = true);
        UseOn(l, 8, 7);
        Assert.False(l.isFrozen(8, 7));
        Assert.Null(Board.At(l, 8, 7));

        l = Use("match", false, b => b.levelData[8, 7].frozen = true);
        Match3Piece held = Board.At(l, 8, 7);
        UseOn(l, 8, 7);
        Assert.False(l.isFrozen(8, 7));
        Assert.Same(held, Board.At(l, 8, 7));

        l = Use("snowball", false, b => b.levelData[8, 7].painted = true);
        held = Board.At(l, 8, 7);
        UseOn(l, 8, 7);
        Assert.False(l.isPainted(8, 7));
        Assert.Same(held, Board.At(l, 8, 7));

        // Picking its own cell, or B, disarms it and keeps it.
        l = Use("snowball", false);
        f.Press(Keys.A);
        Assert.False(Board.At(l, 6, 5).highlighted);
        f.Press(Keys.A);
        Assert.True(Board.At(l, 6, 5).highlighted);
        f.Press(Keys.S);
        Assert.False(Board.At(l, 6, 5).highlighted);
        Assert.Equal("snowball", Board.At(l, 6, 5).data.name);
    }

    [Fact]
    public void SackTurnsIntoAnotherPowerUpAndUsesIt()
    {
        Level l = Use("sbag", false);
        Match3Piece now = Board.At(l, 6, 5);
        object overlay = GameFixture.Get(l, "cursorOverlay");
        // Either the new power-up went off (and took its own cell) or it is armed on the cell.
        Assert.True(now == null ? overlay == null : (now.data.name != "sbag" && ReferenceEquals(overlay, now)),
            now == null ? "cleared" : now.data.name);
    }
}
