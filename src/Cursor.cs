/*
 * Draws the board cursor at grid cell posX, posY in two passes: first a solid green-yellow tint,
 * then an additive orange copy whose strength follows a SinModifier that update advances.
 * loadContent must run before draw, because draw uses the loaded image.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.GUI.Modifiers;

class Cursor
{
    Match3Piece cursor;
    BlockInfo cursorInfo;
    Level gameLevel;

    SinModifier modifier;

    public int posX
    {
        get;
        set;
    }

    public int posY
    {
        get;
        set;
    }

    public bool visible { get; set; }

    public Cursor(Level _gameLevel)
    {
        gameLevel = _gameLevel;
        modifier = new SinModifier(2, 1);
    }

    public void update(GameTime gameTime)
    {
        modifier.update(gameTime);
    }

    public void loadContent(ContentManager content)
    {
        cursorInfo = new BlockInfo("Match3/Tiles/cursors/blue", "cursor", 1);
        cursorInfo.LoadContent(content);
        cursor = new Match3Piece(cursorInfo);
    }

    public void draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Begin();
        spriteBatch.Draw(cursorInfo.image, Match3Piece.getRect(gameLevel, posX, posY, 0, 0), Color.GreenYellow);
        spriteBatch.End();
        // The additive pass brightens the first one, so the cursor glows stronger and weaker as
        // the modifier value changes.
        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
        spriteBatch.Draw(cursorInfo.image, Match3Piece.getRect(gameLevel, posX, posY, 0, 0), Color.Orange * ((byte)modifier.scaleInt(255) / 255f));
        spriteBatch.End();
    }
}
