#region File Descriptioin
//-----------------------------------------------------------------------------
// snowballBlockInfo.cs
//
// Block Info for Block which can change solid blocks into gems.
//-----------------------------------------------------------------------------
#endregion
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

/// <summary>
/// Special block that, once selected, lets the player pick a painted tile and clear its brick,
/// using up the snowball itself.
/// </summary>
public class snowballBlockInfo : SpecialBlockInfo
{
    /// <summary>
    /// Constructor just calls base constructor.
    /// </summary>
    /// <param name="_textureFile"></param>
    /// <param name="_name"></param>
    /// <param name="_weight"></param>
    public snowballBlockInfo(string _textureFile, string _name, int _weight)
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
    public snowballBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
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
        // Selecting the snowball only arms a cursor overlay; the effect runs in activate on the
        // next tile picked.
        gameLevel.setCursorOverlay(piece, this.activate);
        Aldanex.Audio.Instance.Manager.playSound("click", 200);

        // Returns false so selecting the snowball does not count as a move.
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
        // Picking the snowball's own tile cancels the overlay and keeps the snowball.
        if (aGridX == piece.gridX && aGridY == piece.gridY)
        {
            gameLevel.clearCursorOverlay();
            Aldanex.Audio.Instance.Manager.playSound("clickrev", 200);
            return;
        }

        // set specific behaviour here
        if (gameLevel.isPainted(aGridX, aGridY))
        {
            // use bonus if ready.
            if (gameLevel.bonusReady)
            {
                gameLevel.useBonus();
                // A ready bonus is consumed here and passes 1 to killBrick instead of 0.
                gameLevel.killBrick(aGridX, aGridY, 1);
            }
            else
            {
                gameLevel.killBrick(aGridX, aGridY, 0);
            }

            Aldanex.Audio.Instance.Manager.playSound("brush", 200);
        }
        else
        {
            Aldanex.Audio.Instance.Manager.playSound("invalid", 200);
        }

        // The snowball is used up even when the target was not painted; only picking its own tile
        // avoids this.
        gameLevel.killGem(piece.gridX, piece.gridY);
        gameLevel.clearCursorOverlay();

    }

    /// <summary>
    /// Force the block to animate.
    /// </summary>
    /// <param name="gameTime"></param>
    /// <param name="gameLevel"></param>
    /// <param name="piece"></param>
    public override void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        base.update(gameTime, gameLevel, piece);
        // Forced on every update so the block keeps animating.
        piece.data.anim.animate = true;
    }
}
