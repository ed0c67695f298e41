/*
 * A special block that cannot be matched but can be used. Selecting it calls killBrick on its cell
 * with 2 when the level's bonus is ready, spending it through useBonus, or with 1 otherwise. In
 * both cases it then calls killBlock on the same cell with 0 and plays the "paintpot" sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.Audio;
using Microsoft.Xna.Framework.Content;

public class snowmanBlockInfo : SpecialBlockInfo
{
    public snowmanBlockInfo(string _textureFile, string _name, int _weight)
        : base(_textureFile, _name, _weight)
    {
        matchable = false;
        usable = true;
    }

    public snowmanBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
        : base(_textureFile, _name, _weight, animData)
    {
        matchable = false;
        usable = true;
    }

    override public bool onSelect(Level gameLevel, Match3Piece piece)
    {
		if (gameLevel.bonusReady)
		{
			gameLevel.useBonus();
			gameLevel.killBrick(piece.gridX, piece.gridY, 2);
			gameLevel.killBlock(piece.gridX, piece.gridY, 0);
		}
		else
		{
			gameLevel.killBrick(piece.gridX, piece.gridY, 1);
			gameLevel.killBlock(piece.gridX, piece.gridY, 0);
		}

		Aldanex.Audio.Instance.Manager.playSound("paintpot", 200);

        return false;
    }

    override public void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        base.update(gameTime, gameLevel, piece);

        // Set after base.update, so the piece keeps animating every frame whatever the base call
        // did to the flag.
        piece.data.anim.animate = true;
    }
}
