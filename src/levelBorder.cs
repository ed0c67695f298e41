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
    /// t is the column. Neighbours outside the grid go to isMasked unchanged, so the edge is
    /// outlined only if isMasked treats them as masked.
    /// </summary>
    void processBlock(int t, int y, Level gameLevel)
    {
        // if masked return
        if (gameLevel.isMasked(t, y))
        {
            return;
        }

        int bWidth = 5;
        Rectangle r;
        
        // if tl is masked
        if (gameLevel.isMasked(t - 1, y - 1))
        {
            // Rectangles are in level coordinates and the level offset is added at draw time; the
            // 50 here matches Match3Piece.BLOCK_SIZE.
            r = new Rectangle(t * 50 - bWidth, y * 50 - bWidth, bWidth, bWidth);
            imgs.Add(r);
        }

        // if top is masked : 
        if (gameLevel.isMasked(t, y - 1))
        {
            r = new Rectangle(t * 50, y * 50 - bWidth, 50, bWidth);
            imgs.Add(r);
        }

        // if tr is masked : 
        if (gameLevel.isMasked(t + 1, y - 1))
        {
            r = new Rectangle((t + 1) * 50, y * 50 - bWidth, bWidth, bWidth);
            imgs.Add(r);
        }

        // if l is masked : 
        if (gameLevel.isMasked(t - 1, y))
        {
            r = new Rectangle(t * 50 - bWidth, y * 50, bWidth, 50);
            imgs.Add(r);
        }

        // if r is masked : 
        if (gameLevel.isMasked(t + 1, y))
        {
            r = new Rectangle((t + 1) * 50, y * 50, bWidth, 50);
            imgs.Add(r);
        }

        // if bl is masked : 
        if (gameLevel.isMasked(t - 1, y + 1))
        {
            r = new Rectangle(t * 50 - bWidth, (y + 1) * 50, bWidth, bWidth);
            imgs.Add(r);
        }

        // if bottom is masked : 
        if (gameLevel.isMasked(t, y + 1))
        {
            r = new Rectangle(t * 50, (y + 1) * 50, 50, bWidth);
            imgs.Add(r);
        }

        // if br is masked : 
        if (gameLevel.isMasked(t + 1, y + 1))
        {
            r = new Rectangle((t + 1) * 50, (y + 1) * 50, bWidth, bWidth);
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
        for (int t = 0; t < gameLevel.LEVEL_WIDTH; t++)
        {
            for (int y = 0; y < gameLevel.LEVEL_HEIGHT; y++)
            {
                processBlock(t, y, gameLevel);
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
