/*
 * A special block that cannot be matched but can be used. Selecting it plays the "explode" sound.
 * If the level's bonus is ready, it spends the bonus through useBonus and calls killBlock on its
 * own cell with 2; otherwise it calls killBlock with 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class BombBlockInfo : SpecialBlockInfo
{
    public BombBlockInfo(string _textureFile, string _name, int _weight)
        : base(_textureFile, _name, _weight)
    {
        matchable = false;
        usable = true;
    }

    public BombBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
        : base(_textureFile, _name, _weight, animData)
    {
        matchable = false;
        usable = true;
    }

    override public bool onSelect(Level gameLevel, Match3Piece piece)
    {
		Aldanex.Audio.Instance.Manager.playSound("explode", 200);

		if (gameLevel.bonusReady)
		{
			gameLevel.useBonus();
			gameLevel.killBlock(piece.gridX, piece.gridY, 2);
		}
		else
		{
			gameLevel.killBlock(piece.gridX, piece.gridY, 1);
		}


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
