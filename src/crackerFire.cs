/*
 * A fire shot that travels across the grid in one direction, one cell at a time, and dies once it
 * leaves the screen. Its position is a cell plus a pixel offset. update grows the offset at speed
 * units per second and steps the cell when the offset reaches a full BLOCK_SIZE. draw renders the
 * texture over that cell, shifted by the offset. The Level arrives through the first update, so
 * draw shows nothing before then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.Gamestate;

public class crackerFire : levelEntity
{
    Texture2D fireTex;

    int gridX;
    int gridY;

	direction moveDir;

    float offX = 0;
    float offY = 0;

    Level gameLevel;

    float angle = 0;

	int speed = 1000;

    public crackerFire(Texture2D _fireTex, int _gridX, int _gridY, direction _moveDir)
    {
        fireTex = _fireTex;

        gridX = _gridX;
        gridY = _gridY;
		moveDir = _moveDir;

        alive = true;
    }

    public override void update(GameTime gameTime, Level _gameLevel)
    {
        // This is checked only while gameLevel is still unset, that is, on the first update, so a
        // shot starting outside the grid dies before it moves.
        if (gameLevel == null && (gridX < 0 || gridX > _gameLevel.LEVEL_WIDTH || gridY < 0 || gridY > _gameLevel.LEVEL_HEIGHT))
        {
            fireTex = null;
            alive = false;
            return;
        }

        gameLevel = _gameLevel;


        angle += ((gameTime.ElapsedGameTime.Milliseconds / 1000.0f) * 720.0f) % 360;

        switch (moveDir)
        {
			case direction.up:
				// At speed 1000, a 16 ms frame adds 16 to the offset. On reaching BLOCK_SIZE, the
				// cell steps by one and the offset resets to 0, dropping any overshoot.
				offY -= (gameTime.ElapsedGameTime.Milliseconds / 1000.0f) * speed;
				if (offY <= -Match3Piece.BLOCK_SIZE)
				{
					gridY--;
					offY = 0;
				}
            break;

			case direction.down:
				offY += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f) * speed;
				if (offY >= Match3Piece.BLOCK_SIZE)
				{
					gridY++;
					offY = 0;
				}
            break;

			case direction.left:
				offX -= (gameTime.ElapsedGameTime.Milliseconds / 1000.0f) * speed;
				if (offX <= -Match3Piece.BLOCK_SIZE)
				{
					gridX--;
					offX = 0;
				}
            break;

			case direction.right:
				offX += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f) * speed;
				if (offX >= Match3Piece.BLOCK_SIZE)
				{
					gridX++;
					offX = 0;
				}
            break;

        }

        Vector2 screenPos = Match3Piece.getScreenPosition(gameLevel, gridX, gridY, offX, offY);
        if (screenPos.X < 0 || screenPos.X > MintGame.SCREENW || screenPos.Y < 0 || screenPos.Y > MintGame.SCREENH)
        {
            alive = false;
            return;
        }
    }

    public override void draw(SpriteBatch spriteBatch)
    {
		if (gameLevel != null && fireTex != null)
		{
			spriteBatch.Begin();
			Match3Piece.DrawOverPiece(spriteBatch, gameLevel, fireTex, gridX, gridY, (int)offX, (int)offY);
			spriteBatch.End();
		}
    }

}
