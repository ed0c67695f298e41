using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Builds the outline of the playable area once: for every unmasked cell, a 5-pixel strip is added
/// on each side and corner facing a masked neighbour.
/// </summary>
class levelBorder
{
    List<Rectangle> imgs;        

    /// <summary>
    /// x is the column. Neighbours outside the grid go to isMasked unchanged, so the edge is
    /// outlined only if isMasked treats them as masked.
    /// </summary>
    void processBlock(int x, int y, Level gameLevel)
    {
        // if masked return
        if (gameLevel.isMasked(x, y))
        {
            return;
        }

        int bWidth = 5;
        Rectangle r;
        
        // if tl is masked
        if (gameLevel.isMasked(x - 1, y - 1))
        {
            // Rectangles are in level coordinates and the level offset is added at draw time.
            r = new Rectangle(x * Match3Piece.BLOCK_SIZE - bWidth, y * Match3Piece.BLOCK_SIZE - bWidth, bWidth, bWidth);
            imgs.Add(r);
        }

        // if top is masked : 
        if (gameLevel.isMasked(x, y - 1))
        {
            r = new Rectangle(x * Match3Piece.BLOCK_SIZE, y * Match3Piece.BLOCK_SIZE - bWidth, Match3Piece.BLOCK_SIZE, bWidth);
            imgs.Add(r);
        }

        // if tr is masked : 
        if (gameLevel.isMasked(x + 1, y - 1))
        {
            r = new Rectangle((x + 1) * Match3Piece.BLOCK_SIZE, y * Match3Piece.BLOCK_SIZE - bWidth, bWidth, bWidth);
            imgs.Add(r);
        }

        // if l is masked : 
        if (gameLevel.isMasked(x - 1, y))
        {
            r = new Rectangle(x * Match3Piece.BLOCK_SIZE - bWidth, y * Match3Piece.BLOCK_SIZE, bWidth, Match3Piece.BLOCK_SIZE);
            imgs.Add(r);
        }

        // if r is masked : 
        if (gameLevel.isMasked(x + 1, y))
        {
            r = new Rectangle((x + 1) * Match3Piece.BLOCK_SIZE, y * Match3Piece.BLOCK_SIZE, bWidth, Match3Piece.BLOCK_SIZE);
            imgs.Add(r);
        }

        // if bl is masked : 
        if (gameLevel.isMasked(x - 1, y + 1))
        {
            r = new Rectangle(x * Match3Piece.BLOCK_SIZE - bWidth, (y + 1) * Match3Piece.BLOCK_SIZE, bWidth, bWidth);
            imgs.Add(r);
        }

        // if bottom is masked : 
        if (gameLevel.isMasked(x, y + 1))
        {
            r = new Rectangle(x * Match3Piece.BLOCK_SIZE, (y + 1) * Match3Piece.BLOCK_SIZE, Match3Piece.BLOCK_SIZE, bWidth);
            imgs.Add(r);
        }

        // if br is masked : 
        if (gameLevel.isMasked(x + 1, y + 1))
        {
            r = new Rectangle((x + 1) * Match3Piece.BLOCK_SIZE, (y + 1) * Match3Piece.BLOCK_SIZE, bWidth, bWidth);
            imgs.Add(r);
        }
    }

    /// <summary>
    /// The strips are computed here only, so later mask changes are not reflected.
    /// </summary>
    public levelBorder(Level gameLevel)
    {
        if (gameLevel == null)
            throw new InvalidOperationException();
        imgs = new List<Rectangle>();
        for (int x = 0; x < gameLevel.LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < gameLevel.LEVEL_HEIGHT; y++)
            {
                processBlock(x, y, gameLevel);
            }
        }
    }

    public void draw(SpriteBatch spriteBatch, Texture2D border, Level gameLevel)
    {
        if (border == null)
            throw new InvalidOperationException();

        // Runs its own Begin/End pair, so it must not be called inside another active batch.
        spriteBatch.Begin();
        foreach (Rectangle i in imgs)
        {
            spriteBatch.Draw(border, new Rectangle(i.X + gameLevel.LevelOffsetX, i.Y + gameLevel.LevelOffsetY, i.Width, i.Height), Color.White);
        }

        spriteBatch.End();
    }
}
