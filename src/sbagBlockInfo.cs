/*
 * An unmatchable, usable block that swaps itself for another power-up when selected and keeps its
 * animation on at every update. onSelect clears its own cell, asks the level for a power-up from
 * the "powers" group at that cell, and repeats until it gets a piece that is not null and not
 * named "sbag". It then fires that piece's onSelect straight away.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using M3Game;

public class sbagBlockInfo : SpecialBlockInfo
{
    public sbagBlockInfo(string _textureFile, string _name, int _weight)
        : base(_textureFile, _name,_weight)
    {
        matchable = false;
        usable = true;
    }

    public sbagBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
        : base(_textureFile, _name,_weight, animData)
    {
        matchable = false;
        usable = true;
    }
    public override bool onSelect(Level gameLevel, Match3Piece piece)
    {
        // 10,000,000 ticks of 100 nanoseconds each is one second. The same span is used as both
        // the total and the elapsed time of the GameTime passed to placePowerUp.
        TimeSpan oneSecond = new TimeSpan(10000000);
        GameTime gt = new GameTime(oneSecond, oneSecond);

        // The block's own cell is cleared first, so the power-up is placed into the cell this
        // piece held.
        gameLevel.killBlock(piece.gridX, piece.gridY, 0);
        Match3Piece np = null;

        // The loop repeats until the result is not null and not named "sbag", so the replacement
        // is never another sbag.
        while (np == null || np.data.name =="sbag")
            np = gameLevel.placePowerUp(piece.gridX, piece.gridY, gt, 100,"powers");


        // The new piece is used at once through its own block data, with the level and the new
        // piece.
        np.data.onSelect(gameLevel, np);

        return false;
    }


    public override void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        base.update(gameTime, gameLevel, piece);
        // As with the cracker blocks, animation is turned back on after base.update on every
        // frame.
        piece.data.anim.animate = true;
    }
}
