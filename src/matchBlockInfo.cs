/*
 * A block kind that is used rather than matched. Selecting it puts a targeting cursor on the
 * level, and the cell chosen next decides the outcome through activate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;
using Aldanex.GUI.Modifiers;
using Aldanex.Audio;

public class matchBlockInfo : SpecialBlockInfo
{

    public matchBlockInfo(string _textureFile, string _name, int _weight) :
        base(_textureFile, _name, _weight)
    {
        // Set after the base constructor runs, so under BlockInfo's == this kind never equals any
        // other block.
        matchable = false;
        usable = true;
    }

    public matchBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData) :
        base(_textureFile, _name, _weight, animData)
    {
        matchable = false;
        usable = true;
    }

    public override bool onSelect(Level gameLevel, Match3Piece piece)
    {
        // activate is called later with the grid cell the player chooses.
        gameLevel.setCursorOverlay(piece, new Level.cursorPowerCallback(activate));
        Instance.Manager.playSound("click", 200);
        return false;
    }
    /// <summary>
    /// Choosing the block's own cell cancels. Any other cell uses the block up: a frozen cell has
    /// its freeze removed with a last argument of 1 if a bonus is ready, which spends it, and 0
    /// otherwise. A cell that is not frozen only plays the invalid sound, yet the block is still
    /// removed.
    /// </summary>
    public void activate(int aGridX, int aGridY, Level gameLevel, Match3Piece piece)
    {
        if (aGridX != piece.gridX || aGridY != piece.gridY)
        {
            if (gameLevel.isFrozen(aGridX, aGridY))
            {
                if (gameLevel.bonusReady)
                {
                    gameLevel.useBonus();
                    gameLevel.killFreeze(aGridX, aGridY, 1);
                }
                else
                {
                    gameLevel.killFreeze(aGridX, aGridY, 0);
                }
            }
            else
            {
                Instance.Manager.playSound("invalid", 200);
            }
            gameLevel.killGem(piece.gridX, piece.gridY);
            gameLevel.clearCursorOverlay();
        }
        else
        {
            gameLevel.clearCursorOverlay();
            Instance.Manager.playSound("clickrev", 200);
        }
    }

    public override void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        base.update(gameTime, gameLevel, piece);
        // Turns the piece's animation on every frame.
        piece.data.anim.animate = true;
    }
}
