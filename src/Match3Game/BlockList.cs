using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Aldanex.Interface.Transitions;
using Aldanex;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Match3Game
{
    /// <summary>
    /// List of the blocks used by the game
    /// </summary>
    public class BlockList
    {
        /// <summary>
        /// The block info for this set
        /// </summary>
        public List<BlockInfo> blocks { get; protected set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public BlockList()
        {
            this.blocks = new List<BlockInfo>();
            this.createBlocks();
        }
        /// <summary>
        /// This can be changed to create blocks from a file instead
        /// </summary>
        virtual protected void createBlocks()
        {
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem1Anim", "first", 100, new BlockAnim(50, 50, 30)));
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem2Anim", "second", 100, new BlockAnim(50, 50, 30)));
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem3Anim", "third", 100, new BlockAnim(50, 50, 30)));
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem4Anim", "fifth", 100, new BlockAnim(50, 50, 30)));
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem5Anim", "sixth", 100, new BlockAnim(50, 50, 30)));
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem6Anim", "seventh", 100, new BlockAnim(50, 50, 30)));
            this.blocks.Add(new BlockInfo("Match3/Tiles/overlay/Gem7Anim", "eigth", 100, new BlockAnim(50, 50, 30)));
            // All blocks start available once they are created.
            this.setAllAvailable();
        }

        /// <summary>
        /// Sets the block names that are available
        /// </summary>
        /// <param name="available">A list of block names</param>
        public void setAvailable(List<string> available)
        {
            // Every block is cleared first, so any block not named in the list ends unavailable; a
            // null list makes all unavailable.
            foreach (BlockInfo block in this.blocks)
            {
                block.available = false;
                if (available != null)
                {
                    foreach (string name in available)
                    {
                        // Names are matched exactly, case sensitive; duplicates in the list are
                        // harmless.
                        if (block.name == name)
                        {
                            block.available = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the block names that are available
        /// </summary>
        /// <param name="unavailable">A list of block names that should be unavailable</param>
        public void setUnavailable(List<string> unavailable)
        {
            // The inverse of setAvailable: every block starts available and only listed names are
            // turned off; a null list makes all available.
            foreach (BlockInfo block in this.blocks)
            {
                block.available = true;
                if (unavailable != null)
                {
                    foreach (string name in unavailable)
                    {
                        if (block.name == name)
                        {
                            block.available = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets all blocks to available
        /// </summary>
        public void setAllAvailable()
        {
            this.setUnavailable(null);
        }
        /// <summary>
        /// Sets all blocks to unavailable
        /// </summary>
        public void setAllUnavailable()
        {
            this.setAvailable(null);
        }
        /// <summary>
        /// Clears out the block list
        /// </summary>
        public void clear()
        {
            this.blocks.Clear();
        }
        /// <summary>
        /// Loads block GFK
        /// </summary>
        /// <param name="content"></param>
        public void LoadContent(ContentManager content)
        {
            foreach (BlockInfo block in this.blocks)
            {
                block.LoadContent(content);
            }
        }
    }
}
