/*
 * Block types that cannot be matched but can be used by selecting them. The base cracker forces
 * its piece's animation on at every update. When selected, the vertical and horizontal variants
 * play a sound, clear their column or row through the Level, and add two crackerFire entities that
 * travel in opposite directions from the piece. If the level's bonus is ready, the bonus is
 * consumed and the two neighbouring columns or rows are cleared as well. Both variants return
 * false from onSelect in every branch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using M3Game; 

namespace Match3
{
    /// <summary>
    /// Base "Cracker" block, usable and always animated
    /// </summary>
    public class CrackerBlockInfo : SpecialBlockInfo
    {
        /// <summary>
        /// The base constructor runs first, so these two flags override whatever SpecialBlockInfo
        /// sets; the animated overload below does the same.
        /// </summary>
        public CrackerBlockInfo(string _textureFile, string _name, int _weight)
            : base(_textureFile, _name, _weight)
        {
            matchable = false;
            usable = true;
        }

        public CrackerBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
            : base(_textureFile, _name, _weight, animData)
        {
            matchable = false;
            usable = true;
        }


        /// <summary>
        /// Calls base.update first and then turns animation back on, so any change base.update
        /// makes to anim.animate is undone on every frame.
        /// </summary>
        public override void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
        {
            base.update(gameTime, gameLevel, piece);
            piece.data.anim.animate = true;
        }
    }

    /// <summary>
    /// "Cracker" block that destroys its vertical column when selected,
    /// or three columns when the bonus is ready
    /// </summary>
    public class CrackerVBlockInfo : CrackerBlockInfo
    {
        public CrackerVBlockInfo(string _textureFile, string _name, int _weight)
            : base(_textureFile, _name, _weight)
        {
            // usable is left at true from the CrackerBlockInfo constructor; only matchable is set
            // again here.
            matchable = false;
        }
        /// <summary>
        /// Trace for a piece at gridX 4 with the bonus ready: columns 4, 3 and 5 are cleared in
        /// that order, and six crackerFire entities are added, an up and a down pair at each
        /// column. Without the bonus, only column 4 is cleared and two entities are added.
        /// </summary>
        public override bool onSelect(Level gameLevel, Match3Piece piece)
        {
            Aldanex.Audio.Instance.Manager.playSound("cracker", 200);
            if (gameLevel.bonusReady)
            {
                // The bonus is spent before any column is cleared, so bonusReady is read only once
                // for this selection.
                gameLevel.useBonus();
                gameLevel.killCol(piece.gridX);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.up));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.down));

                gameLevel.killCol(piece.gridX - 1);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX - 1, piece.gridY, direction.up));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX - 1, piece.gridY, direction.down));

                gameLevel.killCol(piece.gridX + 1);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX + 1, piece.gridY, direction.up));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX + 1, piece.gridY, direction.down));
            }
            else
            {
                gameLevel.killCol(piece.gridX);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.up));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.down));
            }
            return false;
        }

        public CrackerVBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
            : base(_textureFile, _name, _weight, animData)
        {
            matchable = false;
        }


    }

    /// <summary>
    /// "Cracker" block that destroys its horizontal row when selected,
    /// or three rows when the bonus is ready
    /// </summary>
    public class CrackerHBlockInfo : CrackerBlockInfo
    {
        public CrackerHBlockInfo(string _textureFile, string _name, int _weight)
            : base(_textureFile, _name, _weight)
        {
            matchable = false;
        }
        /// <summary>
        /// The same pattern as the vertical cracker, applied to rows: first the piece's own row,
        /// then gridY + 1, then gridY - 1. Each cleared row gets a left and a right crackerFire
        /// that starts at the piece's gridX.
        /// </summary>
        public override bool onSelect(Level gameLevel, Match3Piece piece)
        {
            Aldanex.Audio.Instance.Manager.playSound("cracker", 200);
            if (gameLevel.bonusReady)
            {
                gameLevel.useBonus();
                gameLevel.killRow(piece.gridY);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.left));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.right));

                gameLevel.killRow(piece.gridY + 1);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY + 1, direction.left));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY + 1, direction.right));

                gameLevel.killRow(piece.gridY - 1);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY - 1, direction.left));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY - 1, direction.right));
            }
            else
            {
                gameLevel.killRow(piece.gridY);
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.left));
                gameLevel.addEntity(new crackerFire(gameLevel.fireCracker, piece.gridX, piece.gridY, direction.right));


            }
            return false;
        }
        public CrackerHBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
            : base(_textureFile, _name, _weight, animData)
        {
            matchable = false;
        }
    }
}
