using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

/// <summary>Lays out and reads the board of the level being played.</summary>
public static class Board
{
    public static readonly string[] Gems = { "first", "second", "third", "fifth", "sixth", "seventh", "eigth" };

    /// <summary>
    /// Puts a plain piece of gem colour(x, y) on every open cell and clears paint, armour and ice,
    /// so each test lays out only what it checks; paint on a masked corner, out of play, keeps the
    /// level from completing. The cached move list goes, as a move drops it.
    /// </summary>
    public static void Fill(Level level, Func<int, int, int> colour)
    {
        for (int x = 0; x < level.LEVEL_WIDTH; x++)
            for (int y = 0; y < level.LEVEL_HEIGHT; y++)
                if (!level.isMasked(x, y))
                {
                    level.levelData[x, y].painted = level.levelData[x, y].doublePaint = level.levelData[x, y].frozen = false;
                    Put(level, x, y, Gems[colour(x, y)]);
                }
        level.levelData[0, 12].painted = true;
        ((System.Collections.IList)GameFixture.Get(level, "possibleMoves")).Clear();
    }

    /// <summary>A board with no run and no possible move: gem (x + 3y) mod 7 ... on open cells.</summary>
    public static void FillStill(Level level)
    {
        Fill(level, (x, y) => (x + 3 * y) % 7);
    }

    /// <summary>
    /// On a still board, a run one swap away: (4,5), (5,5) and (7,5) hold the first gem and (6,5)
    /// another, so (7,5) moved left, or (6,5) moved right, makes a run of three on row 5.
    /// </summary>
    public static void RowRunOneSwapAway(Level level)
    {
        FillStill(level);
        Put(level, 4, 5, "first");
        Put(level, 5, 5, "first");
        Put(level, 6, 5, "second");
        Put(level, 7, 5, "first");
    }

    /// <summary>
    /// On a still board, a run one swap away: (5,6), (5,7) and (4,5) hold the first gem and (5,5)
    /// another, so (4,5) moved right makes a run of three on column 5.
    /// </summary>
    public static void ColumnRunOneSwapAway(Level level)
    {
        FillStill(level);
        Put(level, 5, 6, "first");
        Put(level, 5, 7, "first");
        Put(level, 4, 5, "first");
        Put(level, 5, 5, "second");
    }

    public static Match3Piece Put(Level level, int x, int y, string name)
    {
        Match3Piece piece = level.blockGen.generatePiece(name) ?? level.powerGen.generatePiece(name);
        level.placePiece(x, y, piece, true);
        return piece;
    }

    public static Match3Piece At(Level level, int x, int y)
    {
        foreach (Match3Piece m in (List<Match3Piece>)GameFixture.Get(level, "gamePieces"))
            if (m.gridX == x && m.gridY == y)
                return m;
        return null;
    }

    /// <summary>Moves the cursor from where it is to (x, y) with the arrow keys.</summary>
    public static void CursorTo(GameFixture f, Level level, int x, int y)
    {
        object cursor = GameFixture.Get(level, "cursor");
        int cx = (int)cursor.GetType().GetProperty("posX").GetValue(cursor);
        int cy = (int)cursor.GetType().GetProperty("posY").GetValue(cursor);
        for (; cx < x; cx++) f.Press(Keys.Right);
        for (; cx > x; cx--) f.Press(Keys.Left);
        for (; cy < y; cy++) f.Press(Keys.Down);
        for (; cy > y; cy--) f.Press(Keys.Up);
    }

    /// <summary>Selects the piece at (x, y) with A and, holding A, pushes it one cell with the arrow key.</summary>
    public static void Swap(GameFixture f, Level level, int x, int y, Keys direction)
    {
        CursorTo(f, level, x, y);
        f.Hold(Keys.A);
        f.Step();
        f.Press(direction);
        f.Release(Keys.A);
        f.Step();
    }
}
