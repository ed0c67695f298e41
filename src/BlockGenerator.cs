/*
 * Builds match-3 pieces from named block groups. updateAvailableBlocks stores each group's list,
 * then rebuilds a flat pool that holds every available block once per unit of its weight. The
 * generators draw from that pool, or from one group's list, using a single seeded Random. Each new
 * piece gets a 1-in-MAGIC_CHANCE chance of being magic. The 3x3 methods fill a grid, optionally
 * seed it with a near-match of three, and then randomly flip and transpose it in place.
 */
using Match3Game;
using System;
using System.Collections.Generic;
using System.Linq;

public class BlockGenerator
{
    /// <summary>
    /// Seeded in the constructor, so the same seed and the same call order give the same sequence
    /// of pieces.
    /// </summary>
    private Random rndElement;
    /// <summary>
    /// Weighted pool: a block appears once per unit of weight, so a uniform index into this list
    /// picks blocks in proportion to their weight.
    /// </summary>
    private List<BlockInfo> availableBlocks;
    /// <summary>
    /// Source lists keyed by group name; the pool is always rebuilt from these.
    /// </summary>
    private Dictionary<string, List<BlockInfo>> allBlocks;

    /// <summary>
    /// Used as Next(0, MAGIC_CHANCE) == 0, so a piece is magic with probability 1/10.
    /// </summary>
    const int MAGIC_CHANCE = 10;


    public BlockGenerator(int randSeed)
    {
        rndElement = new Random(randSeed);
        allBlocks = new Dictionary<string, List<BlockInfo>>();
        availableBlocks = new List<BlockInfo>();
    }

    /// <summary>
    /// Remove all elements from the available blocks with the given name.
    /// </summary>
    public void removeAvail(string blockName)
    {
        // Matches are collected first, because removing from a List while enumerating it with
        // foreach throws InvalidOperationException.
        List<BlockInfo> remove = new List<BlockInfo>();

        foreach(BlockInfo block in availableBlocks)
        {
            if(block.name == blockName)
                remove.Add(block);
        }

        foreach (BlockInfo block in remove)
        {
            // List.Remove drops one occurrence per call; since every weighted duplicate was
            // collected, all copies go. The next buildAvailList call restores them.
            availableBlocks.Remove(block);
        }
        
    }

    void buildAvailList()
    {
        availableBlocks.Clear();
        // Example: available blocks A (weight 3) and B (weight 1) give [A, A, A, B], so A is drawn
        // 3 times in 4. A weight of zero or less adds nothing.
        foreach (List<BlockInfo> bAvailable in allBlocks.Values)
        {
            foreach (BlockInfo block in bAvailable)
            {
                if (!block.available)
                    continue;

                for (int n = 0; n < block.weight; n++)
                    availableBlocks.Add(block);

            }
        }
    }

    public void updateAvailableBlocks(string group, BlockList nBlocks)
    {

        if (!allBlocks.ContainsKey(group))
            allBlocks[group] = new List<BlockInfo>();

        // A null list deletes the group, which removes its blocks from the pool after the rebuild.
        if (nBlocks == null)
            allBlocks.Remove(group);
        else
            allBlocks[group] = nBlocks.blocks;

        // The pool is rebuilt after every change, so it always reflects the current groups.
        buildAvailList();
    }

    public Match3Piece generatePiece(string name)
    {
        // Unlike createNew, this returns null when the name is not found, and it never sets
        // magicPiece.
        if (availableBlocks.Count == 0)
            return null;

        foreach (BlockInfo i in availableBlocks)
        {
            if (i.name == name)
                return new Match3Piece(i.Clone());
        }

        return null;        
    }

    public Match3Piece generateRandom()
    {
        return generateRandom("");
    }

    public Match3Piece generateRandom(string group)
    {
        if (availableBlocks.Count == 0)
            return null;

        Match3Piece newBlock;

        // The empty string means the weighted pool. A named group is sampled uniformly from its
        // raw list, ignoring weight and the available flag.
        if (group != "")
        {
            // An unknown group is an error, not a fallback to the pool.
            if (!allBlocks.ContainsKey(group))
                throw new InvalidOperationException();

            int index = rndElement.Next(0, allBlocks[group].Count);
            newBlock = new Match3Piece(allBlocks[group].ElementAt(index).Clone());
        }
        else
        {
            int index = rndElement.Next(0, availableBlocks.Count);
            newBlock = new Match3Piece(availableBlocks.ElementAt(index).Clone());
        }
        
        if (rndElement.Next(0, MAGIC_CHANCE) == 0)
            newBlock.magicPiece = true;

        

        return newBlock;
    }

    /// <summary>
    /// True when no orthogonal neighbour inside the 3x3 grid already holds the same kind of block.
    /// Diagonal neighbours are not checked; BlockInfo's == compares ids, so clones match.
    /// </summary>
    protected bool checkSiblings3x3(BlockInfo cBlock, int x, int y, Match3Piece[,] block)
    {
        if (x - 1 >= 0)
        {
            if (block[x - 1, y] != null && block[x-1, y].data == cBlock)
                return false;
        }

        if (x + 1 < 3)
        {
            if (block[x + 1, y] != null && block[x+1, y].data == cBlock)
                return false;
        }

        if (y - 1 >= 0)
        {
            if (block[x, y - 1] != null && block[x, y-1].data == cBlock)
                return false;
        }

        if (y + 1 < 3)
        {
            if (block[x, y + 1] != null && block[x, y+1].data == cBlock)
                return false;
        }


        return true;
    }

    /// <summary>
    /// Transpose the array m90 times.
    /// </summary>
    public void rotate3x3(int m90, Match3Piece[,] newBlock)
    {
        // A separate buffer is needed: writing newBlock[j, i] in place would overwrite cells
        // before they are read.
        Match3Piece[,] tempBlock = new Match3Piece[3, 3];

        //swap it m90 times
        for (int k = 0; k < m90; k++)
        {
            //swap the y's with the x's
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    tempBlock[j, i] = newBlock[i, j];
                }
            }


            //move swapped items into new array
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newBlock[i, j] = tempBlock[i, j];
                }
            }
        }
    }

    /// <summary>
    /// Flip the array either horizontally (true), or vertically(false).
    /// </summary>
    public void flip3x3(bool horiz, Match3Piece[,] newBlock)
    {
        Match3Piece[,] tempBlock = new Match3Piece[3, 3];

        if (horiz)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Horizontal flip mirrors the first index (row 0 swaps with row 2); the
                    // vertical branch mirrors the second index instead.
                    tempBlock[i, j] = newBlock[2 - i, j];
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    tempBlock[i, j] = newBlock[i, 2 - j];
                }
            }
        }

        //move swapped items into new array
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                newBlock[i, j] = tempBlock[i, j];
            }
        }
    }

    /// <summary>
    /// Randomly shuffle the array.
    /// </summary>
    public void randomize3x3(Match3Piece[,] newBlock)
    {
        // Each flip happens with probability 1/2.
        if(rndElement.Next(0, 2) == 1)
        {
            flip3x3(true, newBlock);
        }
        if (rndElement.Next(0, 2) == 1)
        {
            flip3x3(false, newBlock);
        }

        // Next(0, 3) gives 0, 1 or 2 passes of rotate3x3. Each pass transposes, so 0 or 2 passes
        // leave the grid as it was and 1 pass transposes it.
        rotate3x3(rndElement.Next(0, 3), newBlock);
    }

    /// <summary>
    /// Generate a random 3x3 solvable block.
    /// </summary>
    public Match3Piece[,] generateRandom3x3()
    {
        BlockInfo nBlock;

        //match stuff needs to be in available blocks
        do
        {
            // Redraws until the seed block is matchable, so the near-match uses a block that can
            // form a run.
            nBlock = availableBlocks.ElementAt(rndElement.Next(0, availableBlocks.Count));
        } while (nBlock.matchable == false);


        //type 0 is random


        return generateRandom3x3(rndElement.Next(0, 3), nBlock);
    }
    /// <summary>
    /// Type 1 or 2 seeds three copies of nBlock, in cells (0,0),(1,1),(2,0) or (0,0),(1,1),(2,1),
    /// one swap away from a run of three. Any other type, or a null nBlock, fills the grid at
    /// random.
    /// </summary>
    public Match3Piece[,] generateRandom3x3(int type, BlockInfo nBlock)
    {
        Match3Piece[,] newBlock = new Match3Piece[3, 3];
        
        if(nBlock != null)
        {
            if (type == 1)
            {
                newBlock[0, 0] = new Match3Piece(nBlock.Clone());
                newBlock[0, 0].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

                newBlock[1, 1] = new Match3Piece(nBlock.Clone());
                newBlock[1, 1].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

                newBlock[2, 0] = new Match3Piece(nBlock.Clone());
                newBlock[2, 0].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

            }
            else if(type == 2)
            {
                newBlock[0, 0] = new Match3Piece(nBlock.Clone());
                newBlock[0, 0].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

                newBlock[1, 1] = new Match3Piece(nBlock.Clone());
                newBlock[1, 1].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

                newBlock[2, 1] = new Match3Piece(nBlock.Clone());
                newBlock[2, 1].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

            }
        }


        // Cells are filled row by row; a new cell is checked only against neighbours already
        // placed, and empty cells are skipped, so seeded cells also constrain their neighbours.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (newBlock[i, j] != null)
                    continue;

                BlockInfo cBlock = availableBlocks.ElementAt(rndElement.Next(0, availableBlocks.Count));
                // Redraws until no orthogonal neighbour holds the same block, so the random fill
                // adds no adjacent pairs of its own.
                while (!checkSiblings3x3(cBlock, i, j, newBlock))
                    cBlock = availableBlocks.ElementAt(rndElement.Next(0, availableBlocks.Count));

                newBlock[i, j] = new Match3Piece(cBlock.Clone());
                newBlock[i, j].magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

            }
        }

        // The flip and transpose move the seeded pattern around, so the near-match does not always
        // sit in the same cells.
        randomize3x3(newBlock);

        return newBlock;
    }




    public Match3Piece createNew(string name)
    {
        foreach (BlockInfo i in availableBlocks)
        {
            if (i.name == name)
            {
                Match3Piece newBlock = new Match3Piece(i.Clone());
                newBlock.magicPiece = (rndElement.Next(0, MAGIC_CHANCE) == 0) ? true : false;

                return newBlock;
            }

        }
        // Unlike generatePiece, a missing name throws instead of returning null.
        throw new InvalidOperationException("Block does not exist in list");
    }
}
