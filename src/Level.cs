using Match3Game;
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using System.Xml.Serialization;
using System.IO;

using Aldanex.Input;
using Aldanex.Gamestate;
using Aldanex.GUI;

/// <summary>
/// One playable board. The 13x13 grid arrays, the piece list and the per-cell tile state are kept
/// in step by update(), which rebuilds the collision and piece grids from the piece list every
/// frame.
/// </summary>
public class Level
{
    private PowerUpList powerUps;
    private BlockList allBlocks;

    /// <summary>
    /// Holds a count of how many pieces claim each cell, not a flag. It is rebuilt from scratch
    /// every frame in update(), and zero means the cell is free.
    /// </summary>
    private int[,] collisionGrid;
    /// <summary>
    /// Cell lookup for pieces. It is reallocated empty every frame before the pieces update, so it
    /// only holds what was stored during the current frame.
    /// </summary>
    private Match3Piece[,] gameGrid;
    /// <summary>
    /// Per-cell tile state (mask, paint, armour, lock). Every element is created in the constructor
    /// and then replaced by loadLevelData.
    /// </summary>
    public blockStateInfo[,] levelData;

    public BlockGenerator blockGen { get; protected set; } //makes blocks
    public BlockGenerator powerGen { get; protected set; } //makes power ups

    public int LEVEL_WIDTH { get; protected set; }
    public int LEVEL_HEIGHT { get; protected set; }

    public int LevelOffsetX { get; set; }
    public int LevelOffsetY { get; set; }
    public int LevelPiecesOffsetY { get; set; }

    public delegate void cursorPowerCallback(int gridX, int gridY, Level gameLevel, Match3Piece piece);

    cursorPowerCallback cursorCallback;
    Match3Piece cursorOverlay;
    levelBorder theBorder;

    List<Match3Piece> gamePieces;
    List<gameMove> possibleMoves;
    List<levelEntity> entities;
    hint theHint;
    int hintTimer;
    int baseHintTime;

    /// <summary>
    /// A candidate swap for the hint: the cell to move and the direction to move it.
    /// </summary>
    private class gameMove 
    {
        public direction dir;
        public int x;
        public int y;

        public gameMove(int _x, int _y, direction _dir)
        {
            x = _x;
            y = _y;
            dir = _dir;
        }
    }

    //to track matches for achievements
    int levelMillis;
    /// <summary>
    /// Whole seconds only, using integer division: 2999 ms of play reports 2.
    /// </summary>
    public int levelSeconds
    {
        get
        {
            return (levelMillis / 1000);
        }
    }
    public int matches;

    List<List<Match3Piece>> currentRuns;
    decalManager decals;
    SpriteFont decalFont;

    bool forceCheck;
    public bool piecesActive { get; protected set; }

    /// <summary>
    /// -1 means no refresh is pending. Any other value is the milliseconds left before refreshBoard
    /// runs.
    /// </summary>
    int levelCountdown;

    Random theRand;

    public LevelPanel thePanel;

    #region HandleInput
    /// <summary>
    /// Milliseconds since the last held-direction step. It wraps to 0 once it passes 150, and held
    /// D-pad movement fires only on a frame where it is 0.
    /// </summary>
    private int moveSlide;
    /// <summary>
    /// Set by a fresh D-pad press, so the first wrap after a press is spent clearing this flag
    /// instead of moving. This gives a held direction an extra delay before it starts repeating.
    /// </summary>
    private bool waitSlide;
    private Cursor cursor;

    private int cursorX
    {
        get
        {
            return cursor.posX;
        }
        set
        {
            cursor.posX = value;
        }
    }
    private int cursorY
    {
        get
        {
            return cursor.posY;
        }
        set
        {
            cursor.posY = value;
        }
    }

    /// <summary>
    /// True while A stays down after a selection. In that state D-pad steps become swaps instead of
    /// plain cursor moves.
    /// </summary>
    private bool selectHold = false;

    private Match3Piece selected;
    #endregion

    #region Load Content
    Texture2D goToast;
    Texture2D cellBottom; //the bottom shadow
    Texture2D cell; //things stand on it

    Texture2D cellPane; //base pane
    Texture2D cellPaneGold;
    Texture2D brick;
    Texture2D shadow;
    Texture2D magic;
    Texture2D painted;
    Texture2D doublePainted;
    Texture2D borderTex;

    public Texture2D fireCracker;

    Texture2D forceField;
    #endregion

    #region Input Manager
    IInputManagerService input;
    #endregion

    public bool drawCursor { get; set; }

    MintGame mainGame;

    public int currentScore { get; protected set; }

    public LevelInfo levelInfo { get; protected set; }

    /// <summary>
    /// A level counts as won once no painted or armoured cell is left. Lock state does not affect
    /// this.
    /// </summary>
    public bool levelComplete { get { return countPainted() == 0; } }
    public bool bonusReady { get { return thePanel.bonusReady; } }

    public int levelNumber { get { return levelInfo.levelNumber; } }

    public int targetScore { get { return levelInfo.targetScore; } }

    public Level(MintGame game, LevelInfo info)
    {
        mainGame = game;
        levelInfo = info;

        //setup the data structures we'll need to hold the blocks
        LEVEL_WIDTH = 13;
        // 13 is not a multiple of 3, so buildBoard keeps only part of its last 3x3 blocks.
        LEVEL_HEIGHT = 13;

        collisionGrid = new int[LEVEL_WIDTH, LEVEL_HEIGHT];
        gameGrid = new Match3Piece[LEVEL_WIDTH, LEVEL_HEIGHT];
        levelData = new blockStateInfo[LEVEL_WIDTH, LEVEL_HEIGHT];

        for (int j = 0; j < LEVEL_WIDTH; j++)
        {
            for (int k = 0; k < LEVEL_HEIGHT; k++)
            {
                levelData[j, k] = new blockStateInfo();
            }
        }

        gamePieces = new List<Match3Piece>();

        // Both generators are seeded from the same tick count, so when they are built in the same
        // tick they start from the same seed.
        powerGen = new BlockGenerator(Environment.TickCount);
        blockGen = new BlockGenerator(Environment.TickCount);
        powerUps = new PowerUpList();
        allBlocks = new BlockList();
        entities = new List<levelEntity>();

        //set the block generators
        blockGen.updateAvailableBlocks("normal", allBlocks);
        powerGen.updateAvailableBlocks("powers", powerUps);

        //where does the level start
        LevelOffsetX = 370;
        // Board origin in pixels. Cell (x, y) starts at x * 50 + LevelOffsetX; for example, column
        // 2 starts at 100 + 370 = 470.
        LevelOffsetY = 25;

        //cursor shows where we are
        cursor = new Cursor(this);

        //used for decals in the level only
        nextSheenMove = 10000;
        decals = new decalManager();
        currentScore = 0;

        //levelmills keeps track of how long they've been playing this level
        levelMillis = 0;

        possibleMoves = new List<gameMove>();
        levelCountdown = -1;
        theRand = new Random();

        theHint = new hint();
        // Milliseconds of inactivity before a hint is shown.
        baseHintTime = 10000;
        hintTimer = baseHintTime;
    }

    /// <summary>
    /// Tears the level down. The lists are nulled afterwards, so the instance must not be updated
    /// or drawn again. currentRuns must already exist, which is true once update has run once.
    /// </summary>
    public void clear()
    {
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                collisionGrid[x, y] = 0;
                gameGrid[x, y] = null;
            }
        }

        gamePieces.Clear();
        decals.Clear();
        allBlocks.clear();

        currentRuns.Clear();
        entities.Clear();

        gamePieces = null;
        decals = null;

        allBlocks = null;
        currentRuns = null;
        selected = null;
    }

    /// <summary>
    /// Replaces every piece with a newly generated board. Tile state such as paint and locks is
    /// left as it is. forceCheck asks for a fresh match pass.
    /// </summary>
    private void refreshBoard()
    {
        levelCountdown = -1;
        // killAll also empties gamePieces, so buildBoard starts from an empty list.
        killAll();
        Aldanex.Particles.Instance.Manager.Clear("magic");
        buildBoard();
        forceCheck = true;
        selected = null;
    }
    
    public void useBonus()
    {
        thePanel.resetGauge();
    }

    //don't chain powerups in here, too slow
    public void preKillBlocks()
    {
        foreach (Match3Piece m in gamePieces)
        {
            if (!isMasked(m.gridX, m.gridY))
            {
                m.ejectParticles(this);
            }
        }
    }

    /// <summary>
    /// Arms a targeting power. The next A press on an unmasked cell calls the callback with the
    /// cursor position instead of selecting a piece.
    /// </summary>
    public void setCursorOverlay(Match3Piece nOverlay, cursorPowerCallback callback)
    {
        //make sure we're not replacing blank items
        //or mismatching them
        if (nOverlay == null || callback == null)
        {
            throw new InvalidOperationException();
        }

        nOverlay.highlighted = true;

        cursorOverlay = nOverlay;
        cursorCallback = callback;
    }

    public void clearCursorOverlay()
    {
        if (cursorOverlay != null)
        {
            cursorOverlay.highlighted = false;
        }

        cursorOverlay = null;
        cursorCallback = null;
    }

    /// <summary>
    /// Takes a piece out of the list and drops the selection if it pointed at that piece. Null is
    /// ignored.
    /// </summary>
    private void removePiece(Match3Piece oPiece)
    {
        //there is no item to remove
        if (oPiece == null)
        {
            return;
        }

        //deselect it if need be
        if (selected == oPiece)
        {
            selected = null;
        }

        //remove it
        gamePieces.Remove(oPiece);
    }

    //kill a square of blocks for the spray bomb power up, effectively clearing paint
    public void killBrick(int gridX, int gridY, int rad)
    {
        // The square spans rad cells on each side, so rad 1 covers 3x3 cells. Cells off the grid
        // are skipped by isValidCoords.
        for (int x = gridX - rad; x <= gridX + rad; x++)
        {
            for (int y = gridY - rad; y <= gridY + rad; y++)
            {
                foreach (Match3Piece value in gamePieces)
                {
                    if (isValidCoords(x, y))
                    {
                        unPaint(x, y);
                    }
                }
            }
        }
    }

    //kill a square of blocks for the magic power up
    public void killFreeze(int gridX, int gridY, int rad)
    {
        for (int x = gridX - rad; x <= gridX + rad; x++)
        {
            for (int y = gridY - rad; y <= gridY + rad; y++)
            {
                foreach (Match3Piece value in gamePieces)
                {
                    if (isValidCoords(x, y))
                    {
                        unFreeze(x, y);
                    }
                }
            }
        }
    }

    //kill a square of blocks for the gem power up
    public void killGem(int gridX, int gridY)
    {
        List<Match3Piece> removeTheseNow = new List<Match3Piece>();

        foreach (Match3Piece m in gamePieces)
        {
            if (!isMasked(m.gridX, m.gridY) && m.gridX == gridX && m.gridY == gridY)
            {
                m.die(this, false);
                removeTheseNow.Add(m);
            }
        }

        // Removal happens after the scan because changing gamePieces inside its foreach would
        // throw.
        foreach (Match3Piece m in removeTheseNow)
        {
            removePiece(m);
            gamePieces.Remove(m);
        }
    }

    //kill a square of blocks for the TNT power up
    //or really, any bonus that has a special effect
    public void killBlock(int gridX, int gridY, int rad)
    {
        List<Match3Piece> removeTheseNow = new List<Match3Piece>();

        for (int x = gridX - rad; x <= gridX + rad; x++)
        {
            for (int y = gridY - rad; y <= gridY + rad; y++)
            {
                foreach (Match3Piece m in gamePieces)
                {
                    if (!isMasked(m.gridX, m.gridY) && m.gridX == x && m.gridY == y)
                    {
                        //kill any ice in the way
                        if (isFrozen(x, y))
                        {
                            unFreeze(x, y);
                        }

                        m.die(this, false);
                        removeTheseNow.Add(m);
                    }
                }
            }
        }

        foreach (Match3Piece m in removeTheseNow)
        {
            removePiece(m);
            gamePieces.Remove(m);
        }
    }

    /// <summary>
    /// Uses rad 0 per cell, so only this row is hit.
    /// </summary>
    public void killRow(int row)
    {
        for (int col = 0; col < LEVEL_WIDTH; col++)
        {
            killBlock(col, row, 0);
        }
    }

    public void killCol(int col)
    {
        for (int row = 0; row < LEVEL_HEIGHT; row++)
        {
            killBlock(col, row, 0);
        }
    }
    

    //kill all pieces on screen (and their corresponsing data blocks)
    public void killAll()
    {
        foreach (Match3Piece m in gamePieces)
        {
            if (!isMasked(m.gridX, m.gridY))
            {
                m.die(this, false);
            }
        }

        gamePieces.Clear();
        entities.Clear();
    }

    //based off the generator, builds a level, data and sprites from the ground up
    //there can be areas that are cut off, so this is not perfect, but statistically, it
    //makes for random levels
    private void buildBoard()
    {
        for (int x = 0; x < LEVEL_WIDTH; x += 3)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y += 3)
            {
                Match3Piece[,] newSquare = blockGen.generateRandom3x3();

                for (int px = 0; px < 3; px++)
                {
                    for (int py = 0; py < 3; py++)
                    {
                        // Keeps cells beyond the 13x13 edge out of the piece list.
                        if (px + x < LEVEL_WIDTH && py + y < LEVEL_HEIGHT)
                        {
                            newSquare[px,py].gridX = x + px;
                            newSquare[px,py].gridY = y + py;
                            gamePieces.Add(newSquare[px,py]);
                        }
                    }
                }
            }
        }

    }

    //init the level, build the board, mask it out, and grab the first item by default
    public void init(LevelPanel _thePanel)
    {
        input = (IInputManagerService)mainGame.Services.GetService(typeof(IInputManagerService));
        thePanel = _thePanel;

        buildBoard();
        loadLevelData(levelInfo.maskFile);

        cursorX = levelInfo.startX;
        cursorY = levelInfo.startY;

        // A start X of -1 in the level info means "use the first unmasked cell".
        if (cursorX == -1)
        {
            cursorX = firstUnmaskedX();
            cursorY = firstUnmaskedY();
        }

        cursor.visible = true;
        forceCheck = true;
    }

    /// <summary>
    /// Debug clear, reached with X while holding the right trigger.
    /// </summary>
    protected void cheatLevel()
    {
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {                
                // Locks are removed first because unPaint does nothing on a locked cell.
                unFreeze(x, y);

                // Two passes are needed because armour comes off in the first pass and leaves
                // plain paint for the second.
                unPaint(x, y);
                unPaint(x, y);
            }
        }
    }

    /// <summary>
    /// Out-of-range coordinates are ignored.
    /// </summary>
    public void unFreeze(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return;
        }
        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return;
        }

        //clear ice here
        if (levelData[x, y].frozen)
        {
            levelData[x, y].frozen = false;
            // 50 px cells, so +25 is the cell centre. For example, x = 2 gives 100 + 370 + 25 =
            // 495.
            Aldanex.Particles.Instance.Manager.fireEffect("unfreeze", Match3Piece.getScreenPosition(this, x, y, 25, 25), 50 ,"m3level");
            Aldanex.Audio.Instance.Manager.playSound("unlock", 200);

            //if no more forcefields, disable the powerup
            if (countFrozen() == 0)
            {
                powerGen.removeAvail("match");
            }
        }
    }

    //get rid of cracked or armoured paint
    public void unPaint(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return;
        }
        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return;
        }

        //cant remove paint that's frozen with ice
        if (levelData[x, y].frozen)
        {
            return;
        }

        if (levelData[x, y].doublePaint)
        {
            levelData[x, y].doublePaint = false;
            levelData[x, y].painted = true;
            Aldanex.Audio.Instance.Manager.playSound("matchbrick", 200);
            Aldanex.Particles.Instance.Manager.fireEffect("armourbreak", Match3Piece.getScreenPosition(this, x, y, 25, 25), 50, "m3level");
        }
        else
        {
            if (levelData[x, y].painted)
            {
                levelData[x, y].painted = false;
                Aldanex.Audio.Instance.Manager.playSound("matchbrick", 200);
                Aldanex.Particles.Instance.Manager.fireEffect("icebreak", Match3Piece.getScreenPosition(this, x, y, 25, 25), 50, "m3level");
            }
        }
    }

    #region Data Checks
    public bool isPainted(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return false;
        }
        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return false;
        }

        return (levelData[x, y].painted | levelData[x, y].doublePaint);
    }

    public bool isFrozen(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return false;
        }
        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return false;
        }

        return levelData[x, y].frozen;
    }

    public bool isDoublePainted(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return false;
        }
        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return false;
        }

        return levelData[x, y].doublePaint;
    }

    /// <summary>
    /// Off-grid cells count as masked, so neighbour checks near the edge treat the border as wall.
    /// </summary>
    public bool isMasked(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return true;
        }
        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return true;
        }

        return !levelData[x, y].unmasked;
    }

    /// <summary>
    /// Scans column by column, so this returns the column of the first open cell from the left. It
    /// returns 0 when every cell is masked. firstUnmaskedY uses the same order, so the two results
    /// describe the same cell.
    /// </summary>
    public int firstUnmaskedX()
    {
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (!isMasked(x, y))
                {
                    return x;
                }
            }
        }

        return 0;
    }

    public int firstUnmaskedY()
    {
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (!isMasked(x, y))
                {
                    return y;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Linear search of the piece list, independent of gameGrid. It returns the first match, or
    /// null when the cell is empty.
    /// </summary>
    private Match3Piece getPiece(int x, int y)
    {
        foreach (Match3Piece m in gamePieces)
        {
            if (m.gridX == x && m.gridY == y)
            {
                return m;
            }
        }

        return null;
    }
    #endregion

    #region Powers
    //place a power up at x,y with a small chance, but modified based on how close we are to winning the level
    public Match3Piece placePowerUp(int x, int y, GameTime gameTime)
    {

        //in endgame, increase chance at power up
        if (countPainted() < 4 || countFrozen() <= 2)
        {
            return placePowerUp(x, y, gameTime, 6);
        }
        else
        {
            return placePowerUp(x, y, gameTime, 3);
        }
    }

    //place a power up at x,y with a random chance chance
    public Match3Piece placePowerUp(int x, int y, GameTime gameTime, int chance)
    {
        return placePowerUp(x, y, gameTime, chance, "");
    }

    //place a power up at x,y with a random chance chance, using the specified power up group
    public Match3Piece placePowerUp(int x, int y, GameTime gameTime, int chance, string group)
    {
        // Random.Next(1, 100) yields 1 to 99, so a chance of 6 succeeds on 6 of 99 values. A
        // chance of 0 never spawns, and a chance of 99 or more always spawns.
        if (theRand.Next(1, 100) <= chance)
        {
            // An empty group string is passed through to the generator unchanged.
            Match3Piece m = powerGen.generateRandom(group);
            placePiece(x, y, m, true);
            m.update(gameTime, this);
            // Collision data is placed right away so the same frame does not treat the cell as
            // free.
            m.placeCollisionData(this);

            return m;
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Puts nPiece at (x, y). When replace is false, an existing piece keeps the cell and nPiece is
    /// not added.
    /// </summary>
    public void placePiece(int x, int y, Match3Piece nPiece, bool replace)
    {
        //an item already exists here, let it go
        Match3Piece oPiece = getPiece(x, y);

        if (!replace && oPiece != null)
        {
            return;
        }

        if (oPiece != null)
        {
            removePiece(oPiece);
        }

        nPiece.gridX = x;
        nPiece.gridY = y;

        gamePieces.Add(nPiece);
    }

    #region Save/Restore
    //loads level mask data from levelxx.xml
    public bool loadLevelData(string fileName)
    {
        XmlSerializer xs = new XmlSerializer(typeof(levelLoadInfo));
        TextReader fileReader = new StreamReader(("Content\\" + fileName).Replace('\\', '/'));

        //grab the level
        levelLoadInfo loadInfo = (levelLoadInfo)xs.Deserialize(fileReader);
        fileReader.Close();

        // Entry row * 13 + col is the cell (col, row). For example, column 2 of row 1 is entry 15.
        for (int col = 0; col < LEVEL_WIDTH; col++)
        {
            for (int row = 0; row < LEVEL_HEIGHT; row++)
            {
                //we have a power up, load it
                if (loadInfo.blockArray[row * LEVEL_WIDTH + col].powerUp != "")
                {
                    Match3Piece pUp = powerGen.generatePiece(loadInfo.blockArray[row * LEVEL_WIDTH + col].powerUp);

                    if (pUp != null)
                    {
                        placePiece(col, row, pUp, true);
                    }
                }

                levelData[col, row] = loadInfo.blockArray[row * LEVEL_WIDTH + col];
            }
        }

        // Available powers come from the file, so the generator is refreshed after the level is
        // read.
        powerUps.setAvailable(loadInfo.powersEnabled);
        powerGen.updateAvailableBlocks("powers", powerUps);
        // The border is built after levelData is filled, since it is built from the level.
        theBorder = new levelBorder(this);
        
        return true;
    }
    #endregion

    //load all the content
    public void loadContent(ContentManager content)
    {
        powerUps.LoadContent(content);
        allBlocks.LoadContent(content);
        goToast = content.Load<Texture2D>("Match3/GUI/Toast/refreshinglevel");
        cell = content.Load<Texture2D>("Match3/Tiles/underlays/cell");
        cellPane = content.Load<Texture2D>("Match3/Tiles/underlays/cellpane");
        cellPaneGold = content.Load<Texture2D>("Match3/Tiles/underlays/cellGold");
        brick = content.Load<Texture2D>("Match3/Tiles/underlays/brick");
        magic = content.Load<Texture2D>("Match3/Tiles/underlays/magichighlight");
        shadow = content.Load<Texture2D>("Match3/Tiles/underlays/shadow");
        painted = content.Load<Texture2D>("Match3/Tiles/underlays/painted");
        doublePainted = content.Load<Texture2D>("Match3/Tiles/underlays/armour");
        fireCracker = content.Load<Texture2D>("Shared/Particles/bonus9Activate");
        forceField = content.Load<Texture2D>("Match3/Tiles/overlay/lock");

        decalFont = content.Load<SpriteFont>("Shared/Fonts/ScoreYellow");
        borderTex = content.Load<Texture2D>("Match3/Tiles/borderTex");

        cursor.loadContent(content);

        theHint.LoadContent(content);
    }

    //check if a set of x,y coords are on the grid
    public bool isValidCoords(int x, int y)
    {
        if (x < 0 || x >= LEVEL_WIDTH)
        {
            return false;
        }

        if (y < 0 || y >= LEVEL_HEIGHT)
        {
            return false;
        }

        return true;
    }

    //get a game grid only if it's selectable
    public Match3Piece getSelectableGameGrid(int x, int y)
    {
        Match3Piece piece = getGameGrid(x, y);
       
        if (isFrozen(x, y) || isMasked(x, y))
        {
            return null;
        }

        return piece;
    }

    //get a game grid, cannot be masked
    public Match3Piece getUnmaskedGameGrid(int x, int y)
    {
        Match3Piece piece = getGameGrid(x, y);

        if (isMasked(x, y))
        {
            return null;
        }

        return piece;
    }

    //get a game grid
    public Match3Piece getGameGrid(int x, int y)
    {
        if (!isValidCoords(x, y))
        {
            return null;
        }

        return (gameGrid[x, y]);
    }

    //set a game grid
    public bool setGameGrid(int x, int y, Match3Piece nPiece)
    {
        if (!isValidCoords(x, y))
        {
            return false;
        }

        gameGrid[x, y] = nPiece;
        return true;
    }

    //check if a piece can be placed here, no collision data and it's not masked
    public bool passable(int x, int y)
    {
        if (!isValidCoords(x, y))
        {
            return false;
        }

        if (collisionGrid[x, y] != 0)
        {
            return false;
        }

        if (isMasked(x, y))
        {
            return false;
        }

        return true;
    }

    //add collision data to a square, increase param the count
    public bool setCollisionGrid(int x, int y)
    {
        if (!isValidCoords(x, y))
        {
            return false;
        }

        collisionGrid[x, y]++;
        return true;
    }

    #region Game Coordination
    //the player has pushed A, time to swap or select a piece
    protected void doSwap()
    {
        //nothing is selected
        if (selected == null)
        {
            return;
        }

        //cursor is over the selected piece, select any power up, or deselect this
        if (selected.gridX == cursorX && selected.gridY == cursorY)
        {
            // select returning false means the piece did nothing special, so the press deselects
            // it.
            if (!selected.select(this) && selected != null)
            {
                selected.highlighted = false;
                selected = null;
                Aldanex.Audio.Instance.Manager.playSound("clickrev", 200);
            }
        }
        else
        {
            //we're not swapping with the same piece, we're clicking a new one
            if (Math.Abs(selected.gridX - cursorX) + Math.Abs(selected.gridY - cursorY) > 1)
            {
                selected.highlighted = false;
                // The cursor is known to be on the grid, because movement is clamped to 0 to 12.
                selected = gameGrid[cursorX, cursorY];

                if (selected != null)
                {
                    selectHold = true;
                    selected.highlighted = true;
                    selected.select(this);
                    Aldanex.Audio.Instance.Manager.playSound("blockSelect");
                }
            }
            else //let's swap this nub, but if the gameGrid is empty, make sure it's not a wall
            {
                // An empty neighbour can only be moved into when it is passable, so pieces never
                // slide into walls or masked cells.
                if (gameGrid[cursorX, cursorY] == null)
                {
                    if (!passable(cursorX, cursorY))
                    {
                        return;
                    }
                }
                else
                {
                    // The third argument is false for the player's swap. processPostMove passes
                    // true when it sends pieces back.
                    gameGrid[cursorX, cursorY].moveTo(selected.gridX, selected.gridY, false);
                    gameGrid[cursorX, cursorY].highlighted = false;
                }

                selected.moveTo(cursorX, cursorY, false);
                selected.highlighted = false;
                selected = null;
                Aldanex.Audio.Instance.Manager.playSound("blockSwap");
            }
        }
    }

    //RECURSION!
    //recuse down in a direction for found block types
    private List<Match3Piece> checkRun(direction dir, List<Match3Piece> found, BlockInfo info, int x, int y)
    {
        //this isn't made when this thing is called from outside
        if (found == null)
        {
            found = new List<Match3Piece>();
        }

        if (x < 0 || x >= LEVEL_WIDTH || y < 0 || y >= LEVEL_HEIGHT)
        {
            return found;
        }

        if (isMasked(x, y))
        {
            return found;
        }

        //no piece where we looked, stop here
        if (gameGrid[x, y] == null)
        {
            return found;
        }

        //wrong color at this block, stop here
        if (gameGrid[x, y].data != info)
        {
            return found;
        }

        //got the right color, add it and search in the current direction
        if (!found.Contains(gameGrid[x, y]))
        {
            found.Add(gameGrid[x, y]);
        }

        switch (dir)
        {
            case direction.up:
                checkRun(dir, found, info, x, y - 1);
                break;
            case direction.down:
                checkRun(dir, found, info, x, y + 1);
                break;
            case direction.left:
                checkRun(dir, found, info, x - 1, y);
                break;
            case direction.right:
                checkRun(dir, found, info, x + 1, y);
                break;
        }
        return found;
    }

    //base call to recursion to recuse in every direction at the current piece
    private bool checkPieceForMatch(Match3Piece cPiece)
    {
        if (cPiece == null)
        {
            return false;
        }

        //search all directions for runs of blocks, store them here
        List<Match3Piece> runUD = new List<Match3Piece>();

        //vertical, save it
        checkRun(direction.up, runUD, cPiece.data, cPiece.gridX, cPiece.gridY);
        checkRun(direction.down, runUD, cPiece.data, cPiece.gridX, cPiece.gridY);

        //horizontal, save it
        List<Match3Piece> runLR = new List<Match3Piece>();
        checkRun(direction.left, runLR, cPiece.data, cPiece.gridX, cPiece.gridY);
        checkRun(direction.right, runLR, cPiece.data, cPiece.gridX, cPiece.gridY);

        //do we have any runs to kill
        if (runUD.Count >= 3 || runLR.Count >= 3)
        {
            //if we have a run in this direction, store it
            //later, we sort these out for any duplicates
            //and compare runs, increasing score with multiple runs
            if (runUD.Count >= 3)
            {
                currentRuns.Add(runUD);

                //kill all these pieces
                foreach (Match3Piece cur in runUD)
                {
                    cur.kill();
                    cur.mightSpawnPowerUp = true;
                }
            }

            if (runLR.Count >= 3)
            {
                currentRuns.Add(runLR);

                //kill all these pieces
                foreach (Match3Piece cur in runLR)
                {
                    cur.kill();
                    cur.mightSpawnPowerUp = true;
                }
            }

            return true;
        }

        return false;
    }

    //fix up after the move
    //if there's no matches, sorry
    //if this is right, increase matches to total this set of matches with the previous set
    private void processPostMove(Match3Piece cPiece)
    {
        //well, shoot, check for the game not crashing
        if (cPiece == null)
        {
            return;
        }

        //start by assuming the move has to bounce back
        bool bounceBack = true;
        currentRuns = new List<List<Match3Piece>>();

        //lets see if we have any matches from this
        checkGridForMatches();

        //if we accrued any matches, keep the swap
        if (currentRuns.Count != 0)
        {
            bounceBack = false;
        }

        //nope, no matches
        if (bounceBack)
        {
            cPiece.moveTo(cPiece.oldGridX, cPiece.oldGridY, true);
            cPiece.checkValidMove = false;

            // The partner of the swap is the piece now in cPiece's old cell. When that cell is
            // empty the move was into a gap, and only one piece goes back.
            if (gameGrid[cPiece.oldGridX, cPiece.oldGridY] != null)
            {
                cPiece = gameGrid[cPiece.oldGridX, cPiece.oldGridY];
                cPiece.moveTo(cPiece.oldGridX, cPiece.oldGridY, true);
                cPiece.checkValidMove = false;
            }

            Aldanex.Audio.Instance.Manager.playSound("blockFail", 200);
        }
        else
        {
            //success, we don't have to swap everything back
            cPiece.checkValidMove = false;

            if (gameGrid[cPiece.oldGridX, cPiece.oldGridY] != null)
            {
                cPiece = gameGrid[cPiece.oldGridX, cPiece.oldGridY];
                cPiece.checkValidMove = false;
            }
            processScores();
        }
    }

    //check the common form of horizontal or vertical matches based on gameGrid[x,y]
    protected void checkGridForMatches()
    {
        currentRuns = new List<List<Match3Piece>>();

        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (gameGrid[x, y] != null && !isMasked(x, y))
                {
                    if (gameGrid[x, y].checkForMatches)
                    {
                        checkPieceForMatch(gameGrid[x, y]);
                        gameGrid[x, y].checkForMatches = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Null is rejected so the update and draw loops never hit a null entity.
    /// </summary>
    public void addEntity(levelEntity nEntity)
    {
        if (nEntity == null)
        {
            throw new InvalidOperationException();
        }

        entities.Add(nEntity);
    }

    //if we have any openings in the level and we're able to generate those pieces, we should add some
    //this won't allow for locked pieces
    //only showfrom top
    private void spawnNewPieces(GameTime gameTime)
    {
        for (int r = 0; r < LEVEL_WIDTH; r++)
        {
            // A zero count means nothing claims the cell this frame, since collisionGrid was
            // rebuilt earlier in this update.
            if (collisionGrid[r, 0] == 0 && !isMasked(r, 0))
            {
                Match3Piece p = blockGen.generateRandom();

                p.gridX = r;
                p.gridY = -1;
                p.update(gameTime, this);
                p.placeCollisionData(this);
                gamePieces.Add(p);
                piecesActive = true;
            }
        }

        //now get any gaps where one space is open, fix it
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 1; y < LEVEL_HEIGHT; y++)
            {
                //if the space above this one is open, this space is open, this space is not blocked
                if (collisionGrid[x, (y - 1)] == 0 && collisionGrid[x, y] == 0 && !isMasked(x, y)
                    && isMasked(x, (y - 1)) && gameGrid[x, (y - 1)] == null)
                {
                    Match3Piece p = blockGen.generateRandom();
                    p.gridX = x;
                    p.gridY = (y - 1);
                    p.update(gameTime, this);
                    p.placeCollisionData(this);
                    gamePieces.Add(p);
                    piecesActive = true;
                }
            }
        }
    }

    public int countPainted()
    {
        int count = 0;

        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (isPainted(x, y))
                {
                    count++;
                }
            }
        }

        return count;
    }

    public int countFrozen()
    {

        int count = 0;

        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (isFrozen(x, y))
                {
                    count++;
                }
            }
        }

        return count;
    }
    #endregion

    #region Hint/No More Moves
    //make sure we have something to do, in a round about way
    private void checkForSwap(int x, int y, Match3Piece cPiece, direction invalidDir, List<gameMove> possibleMoves)
    {
        if (getSelectableGameGrid(x, y) != null)
        {
            //it's above me
            if (cPiece == getSelectableGameGrid(x, y - 1))
            {
                if (invalidDir != direction.up)
                {
                    possibleMoves.Add(new gameMove(x, y, direction.up));
                }
            }

            //it's below me
            if (cPiece == getSelectableGameGrid(x, y + 1))
            {
                if (invalidDir != direction.down)
                {
                    possibleMoves.Add(new gameMove(x, y, direction.down));
                }
            }

            //it's to the left
            if (cPiece == getSelectableGameGrid(x - 1, y))
            {
                if (invalidDir != direction.left)
                {
                    possibleMoves.Add(new gameMove(x, y, direction.left));
                }
            }

            //it's to the right
            if (cPiece == getSelectableGameGrid(x + 1, y))
            {
                if (invalidDir != direction.right)
                {
                    possibleMoves.Add(new gameMove(x, y, direction.right));
                }
            }
        }
    }

    //do we have any power ups we can select
    private bool anyUsableItems()
    {
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                Match3Piece piece = getSelectableGameGrid(x, y);

                if (piece != null)
                {
                    if (piece.data.usable)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //we need to have atleast one open space to move an item, and inbetween two blocks of the same kind in two directions
    //this should cover ALL of those cases
    //at a certain point, the V shape was not walled in on the bottom, so we should check for that too
    private void getValidMoves()
    {
        possibleMoves.Clear();
       
        //go through the grid
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                Match3Piece cPiece = getUnmaskedGameGrid(x, y);

                //there's a piece here
                if (cPiece != null)
                {
                    //is there something to the right of me
                    if (cPiece == getUnmaskedGameGrid(x + 1, y))
                    {
                        checkForSwap(x + 2, y, cPiece, direction.left, possibleMoves);
                        checkForSwap(x - 1, y, cPiece, direction.right, possibleMoves);
                    }

                    //is there something below me
                    if (cPiece == getUnmaskedGameGrid(x, y + 1))
                    {
                        checkForSwap(x, y + 2, cPiece, direction.up, possibleMoves);
                        checkForSwap(x, y - 1, cPiece, direction.down, possibleMoves);
                    }

                    //triple horizontal case
                    if (cPiece == getUnmaskedGameGrid(x + 2, y) 
                        && getSelectableGameGrid(x + 1, y) != null)
                    {
                        if (cPiece == getSelectableGameGrid(x + 1, y - 1))
                        {
                             possibleMoves.Add(new gameMove(x + 1, y, direction.up));
                        }

                        if (cPiece == getSelectableGameGrid(x + 1, y + 1))
                        {
                            possibleMoves.Add(new gameMove(x + 1, y, direction.down));
                        }
                    }

                    //triple vert case
                    if (cPiece == getUnmaskedGameGrid(x, y + 2)
                        && getSelectableGameGrid(x, y + 1) != null)
                    {
                        if (cPiece == getSelectableGameGrid(x + 1, y + 1))
                        {
                            possibleMoves.Add(new gameMove(x, y + 1, direction.right));
                        }

                        if (cPiece == getSelectableGameGrid(x - 1, y + 1))
                        {
                            possibleMoves.Add(new gameMove(x, y + 1, direction.left));
                        }
                    }
                }
            }
        }
    }
    #endregion

    int nextSheenMove;
    int currentSheenX;
    bool drawSheen;

    /// <summary>
    /// Sweeps a diagonal highlight one step every 60 ms. currentSheenX goes from -10 to 13, then
    /// waits 30 seconds before the next sweep.
    /// </summary>
    protected void updateSheen(GameTime gameTime)
    {
        nextSheenMove -= gameTime.ElapsedGameTime.Milliseconds;

        if (!drawSheen)
        {
            if (nextSheenMove <= 0)
            {
                drawSheen = true;
                nextSheenMove = 20;
                currentSheenX = -10;
            }
        }
        else
        {
            if (nextSheenMove <= 0)
            {
                nextSheenMove = 60;
                currentSheenX++;

                if (currentSheenX == LEVEL_WIDTH)
                {
                    drawSheen = false;
                    nextSheenMove = 30000;
                }
            }
        }
    }

    #region Update
    public void updateEffects(GameTime gameTime)
    {
        Aldanex.Particles.Instance.Manager.Update(gameTime, "global");
        Aldanex.Particles.Instance.Manager.Update(gameTime, "m3level");
        cursor.update(gameTime);
        theHint.update(gameTime);
        updateSheen(gameTime);
        decals.update(gameTime);
    }

    /// <summary>
    /// The steps run in this order: entities; refresh countdown; collision rebuild; removal of dead
    /// pieces; piece updates; swap checks; move search; match scan; spawning; hint; input; effects.
    /// Collision has to be rebuilt before pieces move and before spawning reads free cells.
    /// </summary>
    public void update(GameTime gameTime)
    {
        // Starts false each frame and is set by anything still dying or moving. No-move detection
        // and the hint wait for a settled board.
        piecesActive = false;
        moveSlide += gameTime.ElapsedGameTime.Milliseconds;

        if (moveSlide > 150)
        {
            moveSlide = 0;
        }

        levelMillis += gameTime.ElapsedGameTime.Milliseconds;

        //update entities
        List<levelEntity> removeEntities = new List<levelEntity>();

        // Dead entities are collected and removed after the loop, because removing them inside the
        // foreach would throw.
        foreach (levelEntity cEntity in entities)
        {
            cEntity.update(gameTime, this);
            if (!cEntity.alive)
            {
                removeEntities.Add(cEntity);
            }
        }

        //remove culled entities
        foreach (levelEntity cEntity in removeEntities)
        {
            entities.Remove(cEntity);
        }

        //if we have a count down on the current level (i can't move does screen thing), update it
        if (levelCountdown > -1)
        {
            //if we've gone passed the count down, refresh the board
            //and stop the forced update
            levelCountdown -= gameTime.ElapsedGameTime.Milliseconds;

            if (levelCountdown <= 0)
            {
                // refreshBoard sets the countdown back to -1, so this fires once.
                refreshBoard();
            }
        }

        //collisionGrid is centric, like our border is less than zero, greater than width, etc...
        collisionGrid = new int[LEVEL_WIDTH, LEVEL_HEIGHT];
        List<Match3Piece> removeTheseNow = new List<Match3Piece>();

        //memory management, what a concept!
        foreach (Match3Piece m in gamePieces)
        {
            //create any collision data we'll need here
            //empty ones are fine, but we need to make sure pieces can't move through eachother
            m.placeCollisionData(this);
            
            if (m.dying)
            {
                piecesActive = true;

                if (m.dead)
                {
                    removeTheseNow.Add(m);

                    // Pieces that finish dying after the last paint is gone add no score.
                    if (!levelComplete)
                    {
                        currentScore += m.dieScore;
                    }
                }
            }
        }

        //check for removes, and adjust the collision data as we go
        foreach (Match3Piece m in removeTheseNow)
        {
            // The dead piece claimed its cell earlier in this frame, so the count is taken back
            // before the cell may get a power-up.
            collisionGrid[m.gridX, m.gridY]--;
            removePiece(m);
            placePowerUp(m.gridX, m.gridY, gameTime);
        }

        // Emptied before the pieces update, so only cells stored during the update loop below are
        // set.
        gameGrid = new Match3Piece[LEVEL_WIDTH, LEVEL_HEIGHT];

        //when we take stuff out of a list, it looks like it messes up the iteration process
        foreach (Match3Piece m in gamePieces)
        {
            // cursorOver is only set here, never cleared.
            if (m.gridX == cursorX && m.gridY == cursorY)
            {
                m.cursorOver = true;
            }

            m.update(gameTime, this);
            piecesActive |= m.moving;
        }

        //post move logic
        foreach (Match3Piece m in gamePieces)
        {
            //are we looking for matches for a game move
            if (m.checkValidMove && !isMasked(m.gridX, m.gridY))
            {
                piecesActive = true;
                processPostMove(m);
            }
        }

        //clear this every update, we don't need this anymore or at all if we're here
        if (piecesActive)
        {
            possibleMoves.Clear();
            levelCountdown = -1;
        }
        else
        {
            // The list is kept between settled frames and only rebuilt when it is empty.
            if (possibleMoves.Count == 0)
            {
                getValidMoves();
            }
             //is there a legal move, or a usable power up and we're not already counting down
             if (possibleMoves.Count == 0 && levelCountdown == -1 && !anyUsableItems())
             {
                 decals.Add(new ScaleImageDecal(goToast, new Vector2(640, 360),
                     2.5f, 2000, 0, "REFRESHING LEVEL"));

                 levelCountdown = 1000;
             }
        }

        //check for new swaps
        checkGridForMatches();

        //the match3runs system works by having a list of lists of items to be erased
        //after each game tick, the runs need to be handled as follows
        //check for duplicate items
        //check for overlapping items, but not actual duplicates, return the max run mod based off the size of the final run * 5
            //then check for duplicates, and the number of duplicates begets multiples based on the n of the run and the multipliers
            //each run corresponds to 5 and each run, since they're found at the same time (each time the game pieces stop moving), is a multiple
        if (currentRuns.Count > 0)
        {
            processScores();
            getValidMoves();
        }

        //after all checks have passed and processed, time to spawn some new pieces
        spawnNewPieces(gameTime);

        //hint code, when the pieces are in place, if we're not touching anything, and the hint counter is at zero, show hint
        if (!piecesActive)
        {
            hintTimer -= gameTime.ElapsedGameTime.Milliseconds;

            // The timer stays at 0 once reached, so the hint keeps updating until something moves
            // again.
            if (hintTimer <= 0)
            {
                hintTimer = 0;

                //if there's some choices, grab the first one and use it to draw the hint
                if (possibleMoves.Count > 0)
                {
                    theHint.cDir = possibleMoves[0].dir;
                    theHint.gridX = possibleMoves[0].x;
                    theHint.gridY = possibleMoves[0].y;
                }
            }
        }
        else
        {
            hintTimer = baseHintTime;
            theHint.cDir = direction.none;
        }
            
        //input handling
        if (!input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.A))
        {
            selectHold = false;
        }

        //should have a real hint button instead, this is fairly useless
        //when an inactive move likely means there is one
        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.Y))
        {
            hintTimer = 0;
        }

        input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.Back);

        //handle the fast cursor movement
        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.DPadLeft))
        {
            // A fresh press moves at once and restarts the repeat timer, so holding the button
            // only starts repeating after the delay.
            waitSlide = true;
            moveSlide = 1;
            if (cursorX > 0)
            {
                if (selectHold)
                {
                    //if the next piece isn't selectable, go ahead and select the next item over, i guess
                    if (!isFrozen(cursorX - 1, cursorY) && !isMasked(cursorX - 1, cursorY))
                    {
                        cursorX--;
                        doSwap();
                    }
                    else
                    {
                        Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                    }
                }
                else
                {
                    cursorX--;
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.DPadRight))
        {
            waitSlide = true;
            moveSlide = 1;
            if (cursorX < LEVEL_WIDTH - 1)
            {
                if (selectHold)
                {
                    //if the next piece isn't selectable, go ahead and select the next item over, i guess
                    if (!isFrozen(cursorX + 1, cursorY) && !isMasked(cursorX + 1, cursorY))
                    {
                        cursorX++;
                        doSwap();
                    }
                    else
                    {
                        Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                    }
                }
                else
                {
                    cursorX++;
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.DPadUp))
        {
            waitSlide = true;
            moveSlide = 1;
            if (cursorY > 0)
            {
                if (selectHold)
                {
                    //if the next piece isn't selectable, go ahead and select the next item over, i guess
                    if (!isFrozen(cursorX, cursorY - 1) && !isMasked(cursorX, cursorY - 1))
                    {
                        cursorY--;
                        doSwap();
                    }
                    else
                    {
                        Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                    }
                }
                else
                {
                    cursorY--;
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.DPadDown))
        {
            moveSlide = 1;
            waitSlide = true;
            if (cursorY < LEVEL_HEIGHT - 1)
            {
                if (selectHold)
                {
                    //if the next piece isn't selectable, go ahead and select the next item over, i guess
                    if (!isFrozen(cursorX, cursorY + 1) && !isMasked(cursorX, cursorY + 1))
                    {
                        cursorY++;
                        doSwap();
                    }
                    else
                    {
                        Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                    }
                }
                else
                {
                    cursorY++;
                }
            }
        }

        //slowly move the cursor on hold
        if (input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.DPadLeft) && moveSlide == 0)
        {
            if (waitSlide)
            {
                waitSlide = false;
                moveSlide = 1;
            }
            else
            {
                if (cursorX > 0)
                {
                    if (selectHold)
                    {
                        //if the next piece isn't selectable, go ahead and select the next item over, i guess
                        if (!isFrozen(cursorX - 1, cursorY) && !isMasked(cursorX - 1, cursorY))
                        {
                            cursorX--;
                            doSwap();
                        }
                        else
                        {
                             Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                        }
                    }
                    else
                    {
                        cursorX--;
                    }
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.DPadRight) && moveSlide == 0)
        {
            if (waitSlide)
            {
                waitSlide = false;
                moveSlide = 1;
            }
            else
            {
                if (cursorX < LEVEL_WIDTH - 1)
                {
                    if (selectHold)
                    {
                        //if the next piece isn't selectable, go ahead and select the next item over, i guess
                        if (!isFrozen(cursorX + 1, cursorY) && !isMasked(cursorX + 1, cursorY))
                        {
                            cursorX++;
                            doSwap();
                        }
                        else
                        {
                             Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                        }
                    }
                    else
                    {
                        cursorX++;
                    }
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.DPadUp) && moveSlide == 0)
        {
            if (waitSlide)
            {
                waitSlide = false;
                moveSlide = 1;
            }
            else
            {
                if (cursorY > 0)
                {
                    if (selectHold)
                    {
                        //if the next piece isn't selectable, go ahead and select the next item over, i guess
                        if (!isFrozen(cursorX, cursorY - 1) && !isMasked(cursorX, cursorY - 1))
                        {
                            cursorY--;
                            doSwap();
                        }
                        else
                        {
                             Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                        }
                    }
                    else
                    {
                        cursorY--;
                    }
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.DPadDown) && moveSlide == 0)
        {
            if (waitSlide)
            {
                waitSlide = false;
                moveSlide = 1;
            }
            else
            {
                if (cursorY < LEVEL_HEIGHT - 1)
                {
                    if (selectHold)
                    {
                        //if the next piece isn't selectable, go ahead and select the next item over, i guess
                        if (!isFrozen(cursorX, cursorY + 1) && !isMasked(cursorX, cursorY + 1))
                        {
                            cursorY++;
                            doSwap();
                        }
                        else
                        {
                             Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                        }
                    }
                    else
                    {
                        cursorY++;
                    }
                }
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.B))
        {
            //lets deselect an item
            if (selected != null)
            {
                selected.highlighted = false;
                selected = null;
            }

            //clear any highlighted items
            if (cursorOverlay != null)
            {
                clearCursorOverlay();
                Aldanex.Audio.Instance.Manager.playSound("clickrev", 200);
            }
        }

        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.X)
            && input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.RightTrigger))
        {
            cheatLevel();
        }

        //handle the action button for selecting and swapping
        if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.A) && !isMasked(cursorX, cursorY))
        {
            //item selected, ready for power up
            if (cursorCallback != null)
            {
                // The callback owns what happens next. The overlay is not cleared here.
                cursorCallback(cursorX, cursorY, this, cursorOverlay);
            }
            else //it's a normal item, select it and get ready to fire
            {
                if (isFrozen(cursorX, cursorY))
                {
                    Aldanex.Audio.Instance.Manager.playSound("lockedclick", 200);
                }
                else if (!isFrozen(cursorX, cursorY))
                {
                    //nothing is selected
                    if (selected == null)
                    {
                        // select returning false means the piece refused, so nothing becomes
                        // selected.
                        if (gameGrid[cursorX, cursorY] != null && gameGrid[cursorX, cursorY].select(this))
                        {
                            selectHold = true;
                            selected = gameGrid[cursorX, cursorY];
                            selected.highlighted = true;
                            Aldanex.Audio.Instance.Manager.playSound("blockSelect");

                        }
                    }
                    else
                    {
                        doSwap();
                    }
                }
            }
        }

        updateEffects(gameTime);
    }
    #endregion

    //process our current score based on currentRuns list of lists
    public void processScores()
    {
        List<List<Match3Piece>> uniqueRuns = new List<List<Match3Piece>>();
        List<Match3Piece> allMatched = new List<Match3Piece>();

        // This counts every run, before runs already covered are dropped.
        matches += currentRuns.Count;
        //count the number of duplicates
        for (int i = 0; i < currentRuns.Count; i++)
        {
            bool foundMatch = false;

            int j = i + 1;

            // .Assume subarray i has no duplicates
            for (; j < currentRuns.Count; j++)
            {
                bool breakOut = true;

                // Run i is dropped when some later run lies entirely inside it, so that later run
                // is counted in its place.
                foreach (Match3Piece m in currentRuns[j])
                {
                    if (!currentRuns[i].Contains(m))
                    {
                        breakOut = false;
                    }

                    allMatched.Add(m);
                }

                //every piece of run j is already in run i
                if (breakOut == true)
                {
                    foundMatch = true;
                }
            }

            //If no match has been found insert sub list into unique array list
            if (!foundMatch)
            {
                uniqueRuns.Add(currentRuns[i]);
            }
        }

        int multiple = 0;

        //determine if we get any multiples
        if (uniqueRuns.Count > 1)
        {
            multiple += (uniqueRuns.Count - 1) * 5;
        }

        //set everything up with the correct score
        foreach (List<Match3Piece> run in uniqueRuns)
        {
            foreach (Match3Piece cur in run)
            {
                // A piece in two unique runs ends with the score of the last run processed, not
                // the sum of both.
                cur.dieScore = ((run.Count - 2) * 5) + multiple;

                if (cur.magicPiece)
                {
                    cur.dieScore += 100;
                }

                decals.Add(new TextDecal(decalFont, new Vector2(cur.xPosition + LevelOffsetX + 25, cur.yPosition + LevelOffsetY),
                    new Vector2(0, -30), 1000, 100, cur.dieScore.ToString()));

            }
        }
    }

    #region Draw
    // Render states of the stencil passes in draw, handed to SpriteBatch.Begin. Depth testing stays
    // off, as SpriteBatch had it.
    static readonly BlendState noColour = new BlendState { ColorWriteChannels = ColorWriteChannels.None };
    static readonly DepthStencilState stencilMark = new DepthStencilState { DepthBufferEnable = false, StencilEnable = true,
        StencilFunction = CompareFunction.Always, StencilPass = StencilOperation.Replace, ReferenceStencil = 1 };
    static readonly DepthStencilState stencilInside = new DepthStencilState { DepthBufferEnable = false, StencilEnable = true,
        StencilFunction = CompareFunction.Equal, ReferenceStencil = 1 };
    static readonly DepthStencilState stencilOutside = new DepthStencilState { DepthBufferEnable = false, StencilEnable = true,
        StencilFunction = CompareFunction.NotEqual, ReferenceStencil = 1 };

    public void draw(SpriteBatch spriteBatch)
    {
        GraphicsDevice device = mainGame.GraphicsDevice;

        // Stencil masking: the first pass marks every cell area with 1 without drawing colour. The
        // second pass draws only inside that area. The last pass draws only outside it.
        device.Clear(ClearOptions.Stencil, Color.Black, 0.0f, 0);

        //Clear
        spriteBatch.Begin(SpriteSortMode.Deferred, noColour, null, stencilMark, null);

        //make the backdrop color for the level
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                Match3Piece.DrawPiece(spriteBatch, this, cellPane, x, y, 0, LevelPiecesOffsetY, true);
            }
        }

        spriteBatch.End();

        // Drawn only where the stencil is 1, which is inside the board.
        spriteBatch.Begin(SpriteSortMode.Deferred, null, null, stencilInside, null);

        //draw the pane for each level item, this goes bottom up, so drawing all panes first
        //then all cells means the level looks consistent and flat. We need to draw base below
        //with the shadow, and bump it up in the next iteration if we use the same itterate
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (isDoublePainted(x, y))
                {
                    Match3Piece.DrawPiece(spriteBatch, this, doublePainted, x, y, 0, LevelPiecesOffsetY);
                }
                else if (isPainted(x, y))
                {
                    Match3Piece.DrawPiece(spriteBatch, this, brick, x, y, 0, LevelPiecesOffsetY);
                }
                else
                {
                    Match3Piece.DrawPiece(spriteBatch, this, cellPane, x, y, 0, LevelPiecesOffsetY);
                }

                if (cursorX == x && cursorY == y)
                {
                    Match3Piece.DrawPiece(spriteBatch, this, cellPaneGold, x, y, 0, LevelPiecesOffsetY, true);
                }

                Match3Piece.DrawPiece(spriteBatch, this, cell, x, y, 0, LevelPiecesOffsetY);
            }
        }

        //draw magics first so they show up over things
        foreach (Match3Piece m in gamePieces)
        {
            if (m.magicPiece && !isMasked(m.gridX, m.gridY))
            {
                m.Draw(spriteBatch, this, null, magic);
            }
            else
            {
                m.Draw(spriteBatch, this, null);
            }
        }
           
        //draw locks
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                if (isFrozen(x, y))
                {
                    Match3Piece.DrawOverPiece(spriteBatch, this, forceField, x, y, 0, LevelPiecesOffsetY);
                }
            }
        }

        spriteBatch.End();

        //a little extra shine, that's what real coders do in the time between releases!
        if (drawSheen)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive, null, stencilInside, null);

            foreach (Match3Piece m in gamePieces)
            {
                // The sheen lights the diagonal where column plus row equals currentSheenX + 13.
                // For example, a value of 0 lights the cells whose column and row add up to 13.
                if (m.gridX + m.gridY == (currentSheenX + LEVEL_WIDTH))
                {
                    m.Draw(spriteBatch, this, null);
                }
            }

            spriteBatch.End();
        }

        // Panes shifted 10 px, drawn only where the stencil is not 1. They cover pieces outside
        // the board, such as pieces spawning at row -1.
        spriteBatch.Begin(SpriteSortMode.Deferred, null, null, stencilOutside, null);

        //use the stencil cut them out so they don't draw over the pieces either. they're at the top to hide
        //spawns and works with the new double item destruction
        for (int x = 0; x < LEVEL_WIDTH; x++)
        {
            for (int y = 0; y < LEVEL_HEIGHT; y++)
            {
                Match3Piece.DrawPiece(spriteBatch, this, cellPane, x, y, 10, 10 + LevelPiecesOffsetY, true);
            }
        }

        spriteBatch.End();

        theHint.draw(spriteBatch, this);

        //draw the selected item that we're awaiting a target from
        if (cursorOverlay != null)
        {
            spriteBatch.Begin();

            Match3Piece.DrawPiece(spriteBatch, this, cellPane, cursorOverlay.gridX, cursorOverlay.gridY, 0, LevelPiecesOffsetY);
            cursorOverlay.DrawBorder(spriteBatch, this);
            cursorOverlay.Draw(spriteBatch, this, null, null, cursorX, cursorY);
                       
            spriteBatch.End();
        }

        theBorder.draw(spriteBatch, borderTex, this);

        cursor.draw(spriteBatch);

        //draw any entities that aren't the box
        foreach (levelEntity lE in entities)
        {
            lE.draw(spriteBatch);
        }

        //do I want the line piece in the level, effects above others it seems
        Aldanex.Particles.Instance.Manager.Draw("m3level");

        decals.draw(spriteBatch);
    }
    #endregion
}
