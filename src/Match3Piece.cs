/*
 * Models one piece on a match-three grid: its cell, its animated slide to another cell, its fall
 * and landing bounce, and its removal. Each update advances a small state machine held in
 * movement, commits the new cell when a move arrives, writes the piece into the level's game grid
 * while it is idle, and raises flags such as checkForMatches. kill starts a 50 ms countdown, after
 * which die plays a sound, emits particles and may change the board. dead follows on a later
 * update. Drawing goes through BlockInfo, with the offset of the move in progress applied.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.Audio;
using Aldanex.GUI.Modifiers;
using Aldanex.Particles;
using Aldanex.Components;

public class Match3Piece
{
    const int fallThresh = 0;
    const int deathThresh = 0;
    /// <summary>
    /// none is idle; slowTowards and returnLast slide to another cell; fall moves one cell down and
    /// morefall decides whether to keep falling; dipping is the landing bounce; postdie waits for
    /// dead to be set.
    /// </summary>
    protected enum moveType
    {
        none,
        slowTowards,
        returnLast,
        pong,
        fall,

        morefall,
        dipping,
        postdie
    };

    public const int BLOCK_SIZE = 50;

    public bool mightSpawnPowerUp = false;

    // public gridX - returns the X of the block on the grid
    public int gridX
    {
        get
        {
            return _gridX;
        }
        set
        {
            // Each assignment records the cell being left, so once a move commits, oldGridX and
            // oldGridY hold the previous cell.
            oldGridX = gridX;
            _gridX = value;
        }
    }

    // public gridY - returns the Y of the block on the grid
    public int gridY
    {
        get
        {
            return _gridY;
        }
        set
        {
            oldGridY = gridY;
            _gridY = value;
        }
    }

    public float xPosition
    {
        get
        {
            // Pixel position inside the level: the offset is cut to whole pixels and then given
            // the move's sign. Example: gridX 2, xMove -1 and xOffset 30.7 give 100 - 30 = 70.
            return gridX * BLOCK_SIZE + ((int)xOffset * xMove);
        }
    }

    public float yPosition
    {
        get
        {
            return gridY * BLOCK_SIZE + ((int)yOffset * yMove);
        }
    }

    public bool dead { get; protected set; }
    public bool dying { get; protected set; }
    public bool moving { get; protected set; }

    public Boolean magicPiece
    {
        get
        {
            // True only when the flag is set and the block data is matchable; on an unmatchable
            // piece, setting the flag has no effect here.
            return data != null && data.matchable && _magicPiece;
        }
        set
        {
            _magicPiece = value;
        }
    }

    public bool cursorOver;
    bool _magicPiece;

    public int oldGridX { get; protected set; }
    public int oldGridY { get; protected set; }

    public BlockInfo data { get; protected set; }

    public bool checkValidMove { get; set; }

    public bool checkForMatches { get; set; }

    public bool highlighted { get; set; }

    public bool selectable { get; protected set; }

    Rectangle sourceRect;

    int _gridX;
    int _gridY;

    SinModifier magicMod;

    public int dieScore;

    int deathDelay;
    int dieDelay;

    // Used for animation of blocks when they move.
    int xMove;
    int yMove;
    float xOffset;
    float yOffset;

    // Describes the type of movement the block has
    moveType movement;

    // used for particles
    particleEffectInstance particleInstance;

    /// <summary>
    /// Milliseconds since the fall began; while negative, the fall waits.
    /// </summary>
    int timeFalling;

    int border;

    int dipAngle;

    /// <summary>
    /// Two pieces are equal when they are the same object, or when both are non-null and their data
    /// compares equal by ==. So two distinct pieces sharing data are equal; use ReferenceEquals to
    /// test identity.
    /// </summary>
    public static bool operator ==(Match3Piece a, Match3Piece b)
    {
        if (Object.ReferenceEquals(a, b))
        {
            return true;
        }

        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }

        return a.data == b.data;
    }

    public static bool operator !=(Match3Piece a, Match3Piece b)
    {
        return !(a == b);
    }


    /* Constructor for a level block
     * 
     */
    public Match3Piece(BlockInfo info)
    {
        if (info == null)
        {
            throw new InvalidOperationException("Cannot create block with null data");
        }

        data = info;
        highlighted = false;
        selectable = true;
        border = 1;
        movement = moveType.none;
        magicMod = new SinModifier(1f, 0.5f);
    }

    public void placeCollisionData(Level game)
    {
        // Claims the cells this piece occupies or is heading into. A falling piece with negative
        // timeFalling claims its own cell and the one below, and otherwise only the one below. A
        // sliding piece claims both its origin and its target, and any other state claims only its
        // own cell.
        if (movement == moveType.fall)
        {
            if (timeFalling < 0)
            {
                game.setCollisionGrid(gridX, gridY);
                game.setCollisionGrid(gridX, gridY + 1);
            }
            else
            {
                game.setCollisionGrid(gridX, gridY + 1);
            }
        }
        else if(movement == moveType.returnLast || movement == moveType.slowTowards)
        {
            game.setCollisionGrid(gridX + xMove, gridY + yMove);
            game.setCollisionGrid(gridX, gridY);
        }
        else
        {
            game.setCollisionGrid(gridX, gridY);
        }
    }


    // a block cannot be resurrected yet
    public void ressurect()
    {

    }

    // safe kill
    public void kill()
    {
        // Nothing is removed here: update calls die once dieDelay passes BLOCK_SIZE, which is 50
        // ms of update time. Example: at 16 ms frames die runs on the fourth update (64 > 50).
        dying = true;
    }

    public bool select(Level gameLevel)
    {
        return data.onSelect(gameLevel, this);
    }

    /// <summary>
    /// xMove and yMove hold the difference in cells, so moving from (3, 4) to (4, 4) gives 1 and 0.
    /// The piece can't be selected until it is idle again.
    /// </summary>
    public void moveTo(int newX, int newY, bool returnLast)
    {
        xMove = newX - gridX;
        yMove = newY - gridY;
        movement = returnLast ? moveType.returnLast : moveType.slowTowards;
        selectable = false;
    }


    /// <summary>
    /// Starts a one-cell fall with the timer at 0, so the very next update already moves the piece.
    /// </summary>
    public void dropDown()
    {
        xMove = 0;
        yMove = 1;
        timeFalling = 0;
        movement = moveType.fall;
        selectable = false;
    }

    protected bool doMove(float speed, int destOff, int deltaT)
    {
        moving = true;
        // The distance is cut to whole pixels per call. Speed 5 becomes 4, so a 16 ms call adds
        // (int)(50 × 4 / 1000 × 16) = 3 pixels, while speed 10 adds 6. Very short frames can add
        // 0.
        speed = speed * .8f;

        float dist = (int)((BLOCK_SIZE) * speed / 1000f * deltaT);
        // Offsets grow as magnitudes; the sign comes from xMove and yMove wherever the offsets are
        // read.
        xOffset += dist * Math.Abs(xMove);
        yOffset += dist * Math.Abs(yMove);

        // if at destOffset
        if (Math.Abs(xOffset) + Math.Abs(yOffset) >= destOff)
        {
            return true;
        }

        return false;
    }

    public void update(GameTime gameTime, Level game)
    {

        // Milliseconds is only the 0 to 999 millisecond part of the elapsed time.
        int deltaT = gameTime.ElapsedGameTime.Milliseconds;

        magicMod.update(gameTime);

        switch (movement)
        {
            // returnLast and slowTowards both commit the cell on arrival. slowTowards sets
            // checkValidMove and checkForMatches, while returnLast clears checkValidMove and
            // leaves checkForMatches as it was.
            case moveType.returnLast:
                if (doMove(5f, Match3Piece.BLOCK_SIZE, deltaT))
                {
                    gridX += xMove;
                    gridY += yMove;
                    movement = moveType.none;
                    checkValidMove = false;

                    xOffset = 0;
                    yOffset = 0;
                }
                break;
            case moveType.slowTowards:
                if (doMove(5f, Match3Piece.BLOCK_SIZE, deltaT))
                {
                    gridX += xMove;
                    gridY += yMove;
                    movement = moveType.none;
                    checkValidMove = true;

                    checkForMatches = true;

                    xOffset = 0;
                    yOffset = 0;
                }
                break;
            case moveType.fall:
                timeFalling += deltaT;
                // A negative timer holds the piece in place; doMove with speed 0 adds no distance
                // but keeps moving set.
                if (timeFalling >= 0)
                {
                    if (doMove(10f, Match3Piece.BLOCK_SIZE, deltaT))
                    {
                        gridX += xMove;
                        gridY += yMove;
                        // Reaching the next cell doesn't end the fall; morefall checks the cell
                        // below on the next update.
                        movement = moveType.morefall;

                        xOffset = 0;
                        yOffset = 0;
                    }
                }
                else
                {
                    doMove(0, Match3Piece.BLOCK_SIZE, deltaT);
                }
                break;
            case moveType.morefall:
                // If the cell below is open the fall resumes at once, moving in this same update,
                // so there is no pause between cells; timeFalling is not reset.
                if (game.passable(gridX, gridY + 1))
                {
                    movement = moveType.fall;
                    doMove(10f, Match3Piece.BLOCK_SIZE, deltaT);
                }
                else
                {
                    // Landing raises checkForMatches and starts the bounce from angle 0.
                    checkForMatches = true;
                    checkValidMove = false;
                    movement = moveType.dipping;
                    dipAngle = 0;
                    Aldanex.Audio.Instance.Manager.playSound("blockLand", 120);
                }
                break;

            case moveType.dipping:
                // The angle rises by 2 per ms and the bounce ends at 180, which takes 6 updates at
                // 16 ms frames. yMove is still 1 from the fall, so yOffset (sin × 10) dips to
                // about 10 pixels down near angle 90 and comes back.
                dipAngle += 2 * deltaT;
                if (dipAngle >= 180)
                {
                    movement = moveType.none;
                    yOffset = 0;
                    break;
                }
                double ang = (0.017222222f) * dipAngle;
                yOffset = (float)Math.Sin(ang) * 10;

                break;
            case moveType.none:
                selectable = true;
                moving = false;
                // An idle piece with open space below it drops, unless its cell is frozen.
                if (game.passable(gridX, gridY + 1) && !game.isFrozen(gridX, gridY))
                {
                    dropDown();
                }
                break;
            case moveType.postdie:
                // dead is set on the first update after die that has any elapsed time.
                deathDelay += gameTime.ElapsedGameTime.Milliseconds;
                if (deathDelay > 0)
                {
                    dead = true;
                }
                break;
        }

        // Only an idle piece writes itself into the game grid, so a piece that started falling
        // during this update isn't written.
        if (movement == moveType.none)
        {
            game.setGameGrid(gridX, gridY, this);
        }

        // dieDelay counts update time since kill. Past 50 ms, die is called on every update, but
        // once postdie has counted time its deathDelay check makes those later calls do nothing.
        if (dying)
        {
            dieDelay += deltaT;
            if (dieDelay > BLOCK_SIZE)
            {
                die(game);
            }
        }

        if (data.anim != null)
        {
            data.anim.update(gameTime);
        }

        if (highlighted || cursorOver)
        {
            if (data.anim != null)
            {
                data.anim.animate = true;
            }
        }

        data.update(gameTime, game, this);

        cursorOver = false;
    }

    public void ejectParticles(Level game)
    {
        // Adding 25, half of BLOCK_SIZE, puts the effect at the centre of the cell on screen.
        particleInstance = Aldanex.Particles.Instance.Manager.createEffect("explode", new Vector2(gridX * BLOCK_SIZE + game.LevelOffsetX + (25), gridY * BLOCK_SIZE + game.LevelOffsetY + (25)), BLOCK_SIZE);
    }

    // this function is called when the block is broke
    public void die(Level game)
    {
        die(game, true);
    }


    public void die(Level game, bool effectBoard)
    {
        if (deathDelay == 0)
        {
            // A magic piece plays its own sound and leaves a dust entity at the centre of the cell
            // instead of the pop sound.
            if (magicPiece)
            {
                Aldanex.Audio.Instance.Manager.playSound("magic", 100);
                game.addEntity(new magicDustEntity(gridX * BLOCK_SIZE + game.LevelOffsetX + (25), gridY * BLOCK_SIZE + game.LevelOffsetY + (25)));
            }
            else
            {
                Aldanex.Audio.Instance.Manager.playSound("blockPop", 100);
            }

            // Particles made earlier by ejectParticles are reused instead of creating a second
            // effect.
            if (particleInstance == null)
            {
                ejectParticles(game);
            }

            Aldanex.Particles.Instance.Manager.addInstance(particleInstance, "m3level");


            // isFrozen is read before unFreeze: a frozen cell loses its freeze but keeps its
            // paint, while an unfrozen cell is unpainted.
            if (effectBoard)
            {
                if (!game.isFrozen(gridX, gridY))
                {
                    game.unPaint(gridX, gridY);
                }
                game.unFreeze(gridX, gridY);
            }

            // Leaving movement on postdie stops any slide or fall, and the postdie case sets dead
            // on the next timed update.
            movement = moveType.postdie;
        }
    }


    static public Rectangle getRect(Level game, int gridX, int gridY, int offX, int offY)
    {
        return new Rectangle(gridX * BLOCK_SIZE + game.LevelOffsetX + offX, gridY * BLOCK_SIZE + game.LevelOffsetY + offY, BLOCK_SIZE, BLOCK_SIZE);
    }

    static public Vector2 getScreenPosition(Level game, int gridX, int gridY, float offX, float offY)
    {
        return new Vector2(gridX * BLOCK_SIZE + game.LevelOffsetX + offX, gridY * BLOCK_SIZE + game.LevelOffsetY + offY);
    }

    // this function can draw pieces underneath other pieces
    static public void DrawPiece(SpriteBatch spriteBatch, Level game, Texture2D image, int gridX, int gridY)
    {
        DrawPiece(spriteBatch, game, image, gridX, gridY, 0, 0, false);
    }

    static public void DrawPiece(SpriteBatch spriteBatch, Level game, Texture2D image, int gridX, int gridY, int xOff, int yOff)
    {
        DrawPiece(spriteBatch, game, image, gridX, gridY, xOff, yOff, false);
    }

    /// <summary>
    /// Masked cells are skipped only when checkMask is true; the shorter overloads pass false, so
    /// they draw even on masked cells.
    /// </summary>
    static public void DrawPiece(SpriteBatch spriteBatch, Level game, Texture2D image, int gridX, int gridY, int xOff, int yOff, bool checkMask)
    {
        // if we're checking mask and the piece is under stuff
        // then don't draw
        if (game.isMasked(gridX, gridY))
        {
            if (checkMask)
            {
                return;
            }
        }

        // Layer depth 0.5 puts the piece behind DrawOverPiece's 0 in a batch sorted BackToFront;
        // depth has an effect only in a batch that sorts by depth.
        spriteBatch.Draw(
        image,
            new Rectangle(
                gridX * BLOCK_SIZE + game.LevelOffsetX + xOff,
                gridY * BLOCK_SIZE + game.LevelOffsetY + yOff,
                BLOCK_SIZE, BLOCK_SIZE),
            null,
            Color.White,
            0,
            Vector2.Zero,
            SpriteEffects.None,
            .5f);
    }

    static public void DrawOverPiece(SpriteBatch spriteBatch, Level game, Texture2D image, int gridX, int gridY, int xOff, int yOff)
    {
        DrawOverPiece(spriteBatch, game, image, gridX, gridY, xOff, yOff, 0);
    }

    /// <summary>
    /// The rotation turns about the rectangle's top-left corner, because the origin is
    /// Vector2.Zero.
    /// </summary>
    static public void DrawOverPiece(SpriteBatch spriteBatch, Level game, Texture2D image, int gridX, int gridY, int xOff, int yOff, float angle)
    {
        spriteBatch.Draw(
            image,
                new Rectangle(
                    gridX * BLOCK_SIZE + game.LevelOffsetX + xOff,
                    gridY * BLOCK_SIZE + game.LevelOffsetY + yOff,
                    BLOCK_SIZE, BLOCK_SIZE),
                null,
                Color.White,
                angle,
                Vector2.Zero,
                SpriteEffects.None,
                0);
    }

    // this function can draw on top of
    public void Draw(SpriteBatch spriteBatch, Level game, Texture2D underlay)
    {
        Draw(spriteBatch, game, underlay, null);
    }

    public void Draw(SpriteBatch spriteBatch, Level game, Texture2D underlay, Texture2D magic)
    {
        Draw(spriteBatch, game, underlay, magic, gridX, gridY);
    }

    /// <summary>
    /// cGridX and cGridY choose the cell to draw at, while the slide offset still comes from this
    /// piece. The four BlockInfo calls are made in the order underlay, gem, overlay, border.
    /// </summary>
    public void Draw(SpriteBatch spriteBatch, Level game, Texture2D underlay, Texture2D magic, int cGridX, int cGridY)
    {

        // get the correct source image to draw
        if (data.anim != null)
        {
            // The gem's source is the animation's current frame, or the whole image when there is
            // no animation.
            sourceRect = data.anim.currentRect;
        }
        else
        {
            sourceRect = new Rectangle(0, 0, data.image.Width, data.image.Height);
        }

        // Same offset as xPosition and yPosition: truncated to whole pixels, then signed by the
        // move.
        int x = (int)xOffset * xMove;
        int y = (int)yOffset * yMove;

        data.drawUnderlay(spriteBatch, underlay, cGridX, cGridY, x, y, border, game, highlighted, magic);
        data.drawGem(spriteBatch, cGridX, cGridY, x, y, border, game, highlighted, sourceRect);
        data.drawOverlay(spriteBatch, cGridX, cGridY, x, y, border, game, highlighted);
        data.drawBorder(spriteBatch, cGridX, cGridY, x, y, border, game, highlighted);
    }

    public void DrawBorder(SpriteBatch spriteBatch, Level game)
    {
        int x = (int)xOffset * xMove;
        int y = (int)yOffset * yMove;
        data.drawBorder(spriteBatch, gridX, gridY, x, y, border, game, highlighted);
    }
}
