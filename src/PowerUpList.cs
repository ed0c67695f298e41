/*
 * Fills the block list with eight power-up types. Each gets an idle texture, a name, weight 2 and
 * the same BlockAnim(50, 50, 30). setAllAvailable is called once all of them are added.
 */
using Match3Game;
using Match3;

public class PowerUpList : BlockList
{
    public PowerUpList()
        : base()
    {
    }

    protected override void createBlocks()
    {
		blocks.Add(new BombBlockInfo("Match3/Tiles/Bonuses/Bonus8Idle", "pudding", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new CrackerHBlockInfo("Match3/Tiles/Bonuses/Bonus9Idle", "crackerh", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new CrackerVBlockInfo("Match3/Tiles/Bonuses/Bonus10Idle", "crackerv", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new starBlockInfo("Match3/Tiles/Bonuses/Bonus11Idle", "star", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new snowmanBlockInfo("Match3/Tiles/Bonuses/Bonus12Idle", "snowman", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new snowballBlockInfo("Match3/Tiles/Bonuses/Bonus13Idle", "snowball", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new matchBlockInfo("Match3/Tiles/Bonuses/Bonus14Idle", "match", 2, new BlockAnim(50, 50, 30)));
		blocks.Add(new sbagBlockInfo("Match3/Tiles/Bonuses/Bonus15Idle", "sbag", 2, new BlockAnim(50, 50, 30)));

		setAllAvailable();
    }

}
