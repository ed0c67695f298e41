/*
 * A block kind with a bonus frame. LoadContent fetches two more textures, and drawBorder draws a
 * pulsing full-cell frame while the block is not highlighted, falling back to the base cursor glow
 * when it is.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;

public class SpecialBlockInfo : BlockInfo
{
    private Texture2D cellFade;
    private Texture2D specialBorder;
    
    public SpecialBlockInfo(string _textureFile, string _name, int _weight) :
        base(_textureFile, _name, _weight)
    {
    }

    public SpecialBlockInfo(string _textureFile, string _name, int _weight, BlockAnim animData) : 
        base(_textureFile, _name, _weight, animData)
    {
    }

    //============================================
    // Content Methods
    //============================================
    public override void LoadContent(ContentManager content)
    {
        base.LoadContent(content);
        specialBorder = content.Load<Texture2D>("Match3\\Tiles\\overlay\\bonushighlightmid");
        cellFade = content.Load<Texture2D>("Match3\\Tiles\\underlays\\cellpane");
    }

    //============================================
    // Utilities
    //============================================
    public override void drawBorder(SpriteBatch spriteBatch, int cGridX, int cGridY, int xOffset, int yOffset, int border, Level game,
                        bool highlighted)
    {

        // borderImage is set by the base LoadContent, so this check also holds back the special
        // frame until content has loaded.
        if (borderImage == null)
        {
            return;
        }

        if (highlighted)
       {
            // The base call draws the cursor glow, resets the shared update flag and leaves a
            // plain batch open.
            base.drawBorder(spriteBatch, cGridX, cGridY, xOffset, yOffset, border, game, highlighted);
            return;
        }

        // This frame fills the whole cell and ignores border, unlike the inset used by the base.
        // This path leaves the shared update flag as it is.
        spriteBatch.Draw(specialBorder, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset,
            cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset, Match3Piece.BLOCK_SIZE, Match3Piece.BLOCK_SIZE), null, Color.White, 0.0f, new Vector2(0,0), SpriteEffects.None, 0.2f);
        // This swaps the batch the same way the base border does, so callers must expect a plain
        // Begin, with their depth-stencil state, to be active afterwards.
        spriteBatch.End();
        DepthStencilState stencil = spriteBatch.GraphicsDevice.DepthStencilState;
        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, null, stencil, null);
        // The same additive pulse as the base border, driven by the shared modifier.
        spriteBatch.Draw(specialBorder, new Rectangle(cGridX * Match3Piece.BLOCK_SIZE + game.LevelOffsetX + xOffset,
            cGridY * Match3Piece.BLOCK_SIZE + game.LevelOffsetY + yOffset, Match3Piece.BLOCK_SIZE, Match3Piece.BLOCK_SIZE), null, Color.White * ((byte)(boardModifier.scaleInt(250)) / 255f), 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.2f);
        spriteBatch.End();
        spriteBatch.Begin(SpriteSortMode.Deferred, null, null, stencil, null);
    }

    /// <summary>
    /// Adds nothing; the shared modifier still advances through the base.
    /// </summary>
    public override void update(GameTime gameTime, Level gameLevel, Match3Piece piece)
    {
        base.update(gameTime, gameLevel, piece);
    }
}
