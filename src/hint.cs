/*
 * Draws a pulsing arrow over one grid cell to suggest a swap. gridX, gridY and cDir choose the
 * cell and the direction. update advances the pulse, and draw reads it as an extra offset on top
 * of a fixed 25 px shift. LoadContent must run before draw, because the four arrow textures are
 * loaded there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using Aldanex.Gamestate;
using Aldanex.GUI;
using Aldanex.GUI.Modifiers;

using Aldanex.Input;

/// <summary>
/// This is utility class for drawing an arrow indicating swap over selected block. It uses a very simple class setup.
/// </summary>
class hint
{
    protected Texture2D up, down, left, right;

    public int gridX;
    public int gridY;

    protected IGUIModifier pulse;

    public direction cDir { get; set; }
    
    public hint()
    {
        gridX = 0;
        gridY = 0;

        pulse = new SinModifier(1.0f, 0.5f);
        cDir = direction.none;
    }

    public virtual void LoadContent(ContentManager content)
    {
        up = content.Load<Texture2D>(@"Match3\Tiles\cursors\hints\hintUp");
        down = content.Load<Texture2D>(@"Match3\Tiles\cursors\hints\hintDown");
        left = content.Load<Texture2D>(@"Match3\Tiles\cursors\hints\hintLeft");
        right = content.Load<Texture2D>(@"Match3\Tiles\cursors\hints\hintRight");
    }

    public void update(GameTime gameTime)
    {
        pulse.update(gameTime);
    }

    public void draw(SpriteBatch spriteBatch, Level level)
    {
        spriteBatch.Begin();
        // Each case draws the texture opposite to cDir. Vertical cases shift the last argument and
        // horizontal cases the one before it, by pulse.scaleInt(10) ± 25. With direction.none no
        // case matches and only the empty Begin/End pair runs.
        switch (cDir)
        {
            case direction.down:
                Match3Piece.DrawOverPiece(spriteBatch, level, up, gridX, gridY, 0, pulse.scaleInt(10) + 25);
                break;
            case direction.up:
                Match3Piece.DrawOverPiece(spriteBatch, level, down, gridX, gridY, 0, pulse.scaleInt(10) - 25);
                break;
            case direction.right:
                Match3Piece.DrawOverPiece(spriteBatch, level, left, gridX, gridY, pulse.scaleInt(10) + 25, 0);
                break;
            case direction.left:
                Match3Piece.DrawOverPiece(spriteBatch, level, right, gridX, gridY, pulse.scaleInt(10) - 25, 0);
                break;
        }
        // draw opens and closes its own batch, so the caller must not already be inside a Begin on
        // the same SpriteBatch.
        spriteBatch.End();
    }
}
