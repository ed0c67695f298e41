/*
 * Describes one kind of match-3 block: its texture, optional animation, weight, and the flags that
 * decide whether it can be used or matched. Each constructed kind gets a new id from a static
 * counter, and equality compares ids, so copies made by Clone match their source. All kinds share
 * one static pulsing modifier: update advances it once, and drawBorder clears a flag so the next
 * update advances it again. The draw methods place the block in its grid cell from the level and
 * caller offsets at layer depth 0.2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;
using Aldanex.GUI.Modifiers;

public class BlockInfo
{
    private string textureFile;
    private int infoID;
    /// <summary>
    /// Static counter: each public constructor copies its current value to infoID and then
    /// increments it, so ids run 0, 1, 2 in construction order.
    /// </summary>
    private static int idPool;

    // Public fields
    public string name { get; protected set; }
    public Texture2D image { get; protected set; }
    public Texture2D borderImage { get; protected set; }
    public BlockAnim anim { get; protected set; }

    public bool usable { get; protected set; }
    public bool matchable { get; protected set; }
    public bool available;
    public int weight;

    /// <summary>
    /// Shared by all kinds; stops update from advancing boardModifier more than once between
    /// drawBorder calls.
    /// </summary>
    protected static bool doneHighlightUpdate;
    protected static SinModifier boardModifier;

    public BlockInfo(string _textureFile, string _name, int _weight)
    {
        textureFile = _textureFile;
        name = _name;
        weight = _weight;
        infoID = idPool;
        idPool++;
        matchable = true;
        anim = null;

        // The first block constructed creates the shared modifier, and every later block reuses
        // it.
        if (boardModifier == null)
        {
            boardModifier = new SinModifier(1.0f, 1.0f);
        }
    }

    public BlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData)
    {
        textureFile = _textureFile;
        name = _name;
        weight = _weight;
        infoID = idPool;
        idPool++;
        matchable = true;
        anim = animData;

        if (boardModifier == null)
        {
            boardModifier = new SinModifier(1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Assigns no id and no flags; only code inside this class can call it.
    /// </summary>
    private BlockInfo()
    {
    }

    /// <summary>
    /// Called when a player clicks on this piece
    /// </summary>
    /// <returns></returns>
    public virtual bool onSelect(Level gameLevel, Match3Piece piece)
    {
        return true;
    }

    /// <summary>
    /// The first update after a drawBorder call advances the shared modifier. Later updates of any
    /// block do nothing until the next drawBorder call.
    /// </summary>
    public virtual void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        if (!doneHighlightUpdate)
        {
            doneHighlightUpdate = true;
            boardModifier.update(gameTime);
        }
    }

    //============================================
    // Content Methods
    //============================================
    public virtual void LoadContent(ContentManager content)
    {
        // If the block has an animation, it is handed the same texture.
        image = content.Load<Texture2D>(textureFile);

        if (anim != null)
        {
            anim.setTexture(image);
        }

        borderImage = content.Load<Texture2D>("Match3\\Tiles\\overlay\\cursor");
    }

    //============================================
    // Utilities
    //============================================
    public virtual BlockInfo Clone()
    {
        // MemberwiseClone copies fields shallowly, so textures stay shared. The animation is
        // rebuilt through BlockAnim's copy constructor, so each clone has its own animation
        // object.
        BlockInfo clone = (BlockInfo)this.MemberwiseClone();
        clone.infoID = infoID;
        if (anim != null )
        {
            clone.anim = new BlockAnim(anim);
        }

        return clone;
    }

    /// <summary>
    /// The same reference, including both null, is equal. Otherwise both must be non-null, share an
    /// infoID and be matchable, so an unmatchable kind never equals another object, not even its
    /// own clone.
    /// </summary>
    public static bool operator ==(BlockInfo a, BlockInfo b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }

        //We don't match when either are unmatchable
        return (a.infoID == b.infoID) && a.matchable && b.matchable;
    }

    public static bool operator !=(BlockInfo a, BlockInfo b)
    {
        // True when == is false, and also whenever a is non-null and either side is unmatchable.
        // When a is non-null and b is null, the first part is already true, so b is never read.
        return !(a == b) || ((object)a != null && (!a.matchable || !b.matchable));
    }

    /// <summary>
    /// Each texture fills the cell inset by border on every side. Example: with a BLOCK_SIZE of 64
    /// and border 4, cell (2, 1) at zero offsets draws a 56 by 56 square at (132, 68).
    /// </summary>
    public virtual void drawUnderlay(SpriteBatch spriteBatch, Texture2D underlay, int cGridX, int cGridY, int xOffset, int yOffset, 
                        int border, Level game, bool highlighted, Texture2D magic)
    {
        if (underlay != null)
        {
            spriteBatch.Draw(underlay, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset + border,
                cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset + border,
                Match3Piece.BLOCK_SIZE - (border * 2), Match3Piece.BLOCK_SIZE - (border * 2)), null, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
        }

        if (magic != null)
        {
            spriteBatch.Draw(magic, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset + border,
                cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset + border,
                Match3Piece.BLOCK_SIZE - (border * 2), Match3Piece.BLOCK_SIZE - (border * 2)), null, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
        }
    }

    public virtual void drawGem(SpriteBatch spriteBatch, int cGridX, int cGridY, int xOffset, int yOffset, int border, Level game,
                                bool highlighted, Rectangle sourceRect)
    {
        // Nothing is drawn before LoadContent sets image. sourceRect picks the region of the
        // texture that is drawn.
        if (image != null)
        {
            if (highlighted)
            {
                spriteBatch.Draw(image, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset + border,
                    cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset + border,
                    Match3Piece.BLOCK_SIZE - (border * 2), Match3Piece.BLOCK_SIZE - (border * 2)), sourceRect, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
            }
            else
            {
                spriteBatch.Draw(image, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset + border,
                    cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset + border,
                    Match3Piece.BLOCK_SIZE - (border * 2), Match3Piece.BLOCK_SIZE - (border * 2)), sourceRect, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
            }
        }
    }

    public virtual void drawOverlay(SpriteBatch spriteBatch, int cGridX, int cGridY, int xOffset, int yOffset, int border, Level game,
                                    bool highlighted)
    {
    }

    /// <summary>
    /// Assumes a SpriteBatch is already active. It ends that batch to draw an additive glow and
    /// leaves a new default Begin open, so earlier batch settings are lost, except for the
    /// depth-stencil state, which both new batches keep.
    /// </summary>
    public virtual void drawBorder(SpriteBatch spriteBatch, int cGridX, int cGridY, int xOffset, int yOffset, int border, Level game,
                        bool highlighted)
    {
        // Cleared before the early returns, so every call re-arms the shared modifier for the next
        // update.
        doneHighlightUpdate = false;
        // The frame sits 2 pixels further out than the gem on each side. Example: border 4 gives
        // an inset of 2 and a frame 4 pixels wider than the gem.
        int nBorder = border - 2;

        if (!highlighted)
        {
            return;
        }

        if (borderImage == null)
        {
            return;
        }

        spriteBatch.Draw(borderImage, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset + nBorder,
                                    cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset + nBorder,
                                    Match3Piece.BLOCK_SIZE - (nBorder * 2), Match3Piece.BLOCK_SIZE - (nBorder * 2)), null, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
        spriteBatch.End();
        DepthStencilState stencil = spriteBatch.GraphicsDevice.DepthStencilState;
        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, null, stencil, null);
        // Draws the same frame again with additive blending, its brightness set by the shared
        // modifier. The byte cast keeps the value between 0 and 255, and dividing by 255 turns it
        // into the colour multiplier.
        spriteBatch.Draw(borderImage, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset + nBorder,
                            cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset + nBorder,
                            Match3Piece.BLOCK_SIZE - (nBorder * 2), Match3Piece.BLOCK_SIZE - (nBorder * 2)), null, Color.White * ((byte)(boardModifier.scaleInt(250)) / 255f), 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
        
        spriteBatch.End();
        spriteBatch.Begin(SpriteSortMode.Deferred, null, null, stencil, null);
    }
}
