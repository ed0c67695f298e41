#region File Descriptioin
//-----------------------------------------------------------------------------
// starBlockInfo.cs
//
// Block Info for Block which can change solid blocks into gems.
//-----------------------------------------------------------------------------
#endregion
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

/// <summary>
/// Special block that, once selected, lets the player pick a second tile to clear freeze and block
/// from, using up the star itself.
/// </summary>
public class starBlockInfo : SpecialBlockInfo
{
    /// <summary>
    /// Constructor just calls base constructor.
    /// </summary>
    /// <param name="_textureFile"></param>
    /// <param name="_name"></param>
    /// <param name="_weight"></param>
    public starBlockInfo(string _textureFile, string _name, int _weight)
        : base(_textureFile, _name, _weight)
    {
        this.matchable = false;
        this.usable = true;
    }

    /// <summary>
    /// Excessive constructor where and animation overide is sent.
    /// </summary>
    /// <param name="_textureFile"></param>
    /// <param name="_name"></param>
    /// <param name="_weight"></param>
    /// <param name="animData"></param>
    public starBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
        : base(_textureFile, _name, _weight, animData)
    {
        this.matchable = false;
        this.usable = true;
    }

    /// <summary>
    /// Just here to forward the call to the level for handling.
    /// </summary>
    /// <param name="gameLevel"></param>
    /// <param name="piece"></param>
    /// <returns></returns>
    public override bool onSelect(Level gameLevel, Match3Piece piece)
    {
        // Selecting the star only arms a cursor overlay; the real effect runs in activate when the
        // player picks a target tile.
        gameLevel.setCursorOverlay(piece, this.activate);
        Aldanex.Audio.Instance.Manager.playSound("click", 200);

        // Returns false so selecting the star does not count as a move.
        return false;
    }

    /// <summary>
    /// Function that changes the state of the level when a users then selects a block to affect.
    /// </summary>
    /// <param name="aGridX"></param>
    /// <param name="aGridY"></param>
    /// <param name="gameLevel"></param>
    /// <param name="piece"></param>
    public void activate(int aGridX, int aGridY, Level gameLevel, Match3Piece piece)
    {
        // Picking the star's own tile cancels the overlay and keeps the star on the board.
        if (aGridX == piece.gridX && aGridY == piece.gridY)
        {
            gameLevel.clearCursorOverlay();
            Aldanex.Audio.Instance.Manager.playSound("clickrev", 200);
            return;
        }

        // A target counts as valid if it is frozen, painted or holds a grid block; any other tile
        // only plays the invalid sound.
        if (!gameLevel.isFrozen(aGridX, aGridY) && !gameLevel.isPainted(aGridX, aGridY) && gameLevel.getGameGrid(aGridX, aGridY) == null)
        {
            Aldanex.Audio.Instance.Manager.playSound("invalid", 200);
        }
        else
        {

            // A ready bonus is consumed and passes 1 to the kill calls instead of 0.
            if (gameLevel.bonusReady)
            {
                gameLevel.useBonus();
                gameLevel.killFreeze(aGridX, aGridY, 1);
                gameLevel.killBlock(aGridX, aGridY, 1);
            }
            else
            {
                gameLevel.killFreeze(aGridX, aGridY, 0);
                gameLevel.killBlock(aGridX, aGridY, 0);
            }

            Aldanex.Audio.Instance.Manager.playSound("star", 200);

        }

        // The star is used up even on an invalid target, because only picking its own tile returns
        // early.
        gameLevel.killGem(piece.gridX, piece.gridY);
        gameLevel.clearCursorOverlay();

    }

    /// <summary>
    /// Force the level update to animate the block.
    /// </summary>
    /// <param name="gameTime"></param>
    /// <param name="gameLevel"></param>
    /// <param name="piece"></param>
    public override void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        base.update(gameTime, gameLevel, piece);
        // Forced on every update so the block keeps animating whatever the base update sets.
        piece.data.anim.animate = true;
    }
}
