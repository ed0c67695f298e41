/*
 * Runs one match-three level screen as a state machine driven from Update. The board slides down
 * from above the screen and bounces up into place, then play runs until nothing is left painted.
 * After that, the pieces are destroyed, the board slides off and a result dialog is pushed.
 * prepareLevel builds the Level from the current entry in the game's level list and restarts the
 * sequence; it runs from onShow and on the startnextlevel message. Dialogs pushed from here answer
 * through processMessage, which leads to the title screen, the next level or the trial-mode
 * prompt.
 */
using Match3;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Aldanex;
using Aldanex.Gamestate;
using Aldanex.Interface.Transitions;
using Aldanex.Input;
using Aldanex.GUI;

class InGameDialog : GameDialog
{
    /// <summary>
    /// The states are listed in running order, and each Update handles exactly one of them.
    /// </summary>
    enum currentState { nothing, guiShowing, slidingDown, slidingUp, preplay, playing, preDie, piecesDying, boardClearing, guiClearing, endOfLevel };
    private Texture2D[] hintImages;
    private Level gameLevel;
    private LevelPanel thePanel;
    private decalManager screenDecals;
    private Texture2D goToast, welldoneToast;
    private SpriteFont completeFont, mainFont;
    private levelsInfo levels;
    private SnowBack starField;
    private ContentManager content;
    public int currentLevel;
    private int killRow;
    private int nextKill;
    private int preplayertimer;
    private int dieTrans;
    public bool infiniteMode;
    private currentState screenState;
    /// <summary>
    /// Indexed by level number: entry n is shown together with hintImages[n] for level numbers
    /// below 9.
    /// </summary>
    private string[] levelHints = new string[] {"Click a pudding to explode the surrounding shapes. Save up bonus power for a bigger bang!",
                               "Click a horizontal cracker to explode a row of shapes. More bonus power = more boom!",
                               "To remove an ice cube use a matchstick, or line up two shapes with a third icebound shape.",
                               "Click a vertical cracker to destroy a column of shapes. Crazy!",
                               "Use a snowball to remove an ice pane anywhere on the grid. Very useful for hard-to-reach areas!",
                               "Click a snowman to shatter surrounding ice panes. Save up bonus powerfor a larger blast!",
                               "Use a star to explode a shape or ice cube anywhere on the grid.",
                               "What's in Santa's sack? Click it to find out!",
                               "Remove thick ice by making a match over it."};


    public InGameDialog()
        : base()
    {
        levels = M3Game.Game1.instance.gameLevels;
        currentLevel = 0;
        screenDecals = new decalManager();
        starField = new SnowBack();
        thePanel = new LevelPanel();
    }

    public override void LoadContent(ContentManager _content)
    {
        content = _content;

        goToast = content.Load<Texture2D>("Match3/GUI/Toast/go");
        welldoneToast = content.Load<Texture2D>("Match3/GUI/Toast/welldone");

        completeFont = content.Load<SpriteFont>("Shared\\Fonts\\largeFont");
        mainFont = content.Load<SpriteFont>("Shared\\Fonts\\mainYellow");
        thePanel.LoadContent(content);
        starField.loadContent(content);
        // The assets hint1 to hint9 fill indices 0 to 8, matching the order of levelHints.
        hintImages = new Texture2D[9];
        for (int i = 1; i <= 9; i++)
        {
            hintImages[i - 1] = content.Load<Texture2D>("match3/GUI/Tips/hint" + i.ToString());
        }
        infiniteMode = true;
    }

    public void reset()
    {
        Aldanex.Particles.Instance.Manager.Clear("m3level");
        thePanel.position = new Vector2(0, 0);
    }
    public void prepareLevel()
    {
        Aldanex.Particles.Instance.Manager.Clear("magic");
        gameLevel = new Level(MintGame.instance, M3Game.Game1.instance.gameLevels.currentLevel);
        gameLevel.loadContent(content);
        gameLevel.init(thePanel);
        // Starting one screen height up keeps the board out of view until slidingDown brings it
        // in.
        gameLevel.LevelOffsetY = -MintGame.SCREENH;
        thePanel.position.X = 0;
        screenState = currentState.guiShowing;
        screenDecals.Clear();
        // The music name cycles through five tracks, so level 7 plays level2.
        Aldanex.Audio.Instance.Manager.playMusic("level" + (M3Game.Game1.instance.gameLevels.currentLevel.levelNumber % 5), 500);
        thePanel.reset();
    }

   
    protected override void onShow()
    {
        base.onShow();

        reset();
        prepareLevel();
    }

    protected override void onHide()
    {
        base.onHide();
        Aldanex.Particles.Instance.Manager.Clear("magic");
    }

    protected override void processMessage(String message)
    {
        base.processMessage(message);
        switch (message)
        {
            case "donegame":
                MintGame.instance.changeScreen("titlescreen", new DelayTrans());
                break;
            case "ok":  //only after game complete
                MintGame.instance.changeScreen("titlescreen", new DelayTrans());
                break;
            
            // donenag arrives after the nag dialog. A trial player gets a purchase message, and a
            // full player gets the level-complete dialog.
            case "donenag":
                if (Guide.IsTrialMode)
                {
                    MintGame.instance.pushDialog(new OkDialog("You need to purchase the game to continue onto the remaining levels"), this);
                }
                else
                {
                    MintGame.instance.pushDialog("levelComplete");
                }
                break;
            case "returntomenu":

                break;
            case "startnextlevel":
                reset();
                prepareLevel();
                screenState = currentState.guiShowing;
                break;
        }
    }

    /// <summary>
    /// Moves the panel 20 pixels per call and reports arrival. Sliding out ends once X exceeds
    /// 1800, and sliding in clamps at 955 and ends there.
    /// </summary>
    private bool slidePanels(bool slideOut)
    {
        if (slideOut)
        {
            //slide panel out
            thePanel.position.X += 20;
            if (thePanel.position.X > 1800)
            {
                return true;
            }
        }
        else
        {
            //slide panel in
            thePanel.position.X = (thePanel.position.X <= 955) ? 955 : thePanel.position.X - 20;
            if (thePanel.position.X == 955)
            {
                return true;
            }
        }
        return false;
    }
    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        base.Update(gameTime, callingScreen, input);
        float secs = gameTime.ElapsedGameTime.Milliseconds / 1000f;
        // The panel is forced back to the origin every frame, before it updates.
        thePanel.position = new Vector2(0, 0);
        thePanel.update(gameTime, gameLevel);
        // Start opens the pause dialog in every state, not only during play.
        if (input.buttonHit(Buttons.Start) == true)
        {
            callingScreen.pushDialog("pause");
        }
        switch(screenState)
        {
            case currentState.nothing:
                break;
            case currentState.guiShowing:
                screenState = currentState.slidingDown;
                break;
            case currentState.slidingDown:
                gameLevel.updateEffects(gameTime);
                // The board moves down at 700 pixels per second, and a 16 ms frame gives (int)(700
                // * 0.016) = 11 pixels. It is clamped to 100 only on the frame after it
                // overshoots, which ends the slide.
                gameLevel.LevelOffsetY = ((gameLevel.LevelOffsetY)>100)?100:gameLevel.LevelOffsetY+(int)(700.0f*secs);
                if (gameLevel.LevelOffsetY ==100 )
                {
                    screenState = currentState.slidingUp;
                }
                break;
            case currentState.slidingUp:
                gameLevel.updateEffects(gameTime);
                // From 100 the board rises at 680 pixels per second to rest at 80, which produces
                // the small bounce. A step that lands below 80 is clamped on the next frame.
                gameLevel.LevelOffsetY = ((gameLevel.LevelOffsetY) < 80) ? 80 : gameLevel.LevelOffsetY - (int)(680.0f * secs);
                if (gameLevel.LevelOffsetY == 80)
                {
                    preplayertimer = 2000;
                    screenDecals.Add(new ScaleImageDecal(goToast, new Vector2(640, 360), 1.5f,preplayertimer,0,"Play!!"));
                    Aldanex.Audio.Instance.Manager.playSound("levelstart", 200);
                    screenState = currentState.playing;
                    // This local hides the currentLevel field and takes the game's level number
                    // instead; only numbers below 9 have a hint to show.
                    int currentLevel = M3Game.Game1.instance.gameLevels.currentLevel.levelNumber;
                    if (currentLevel < 9)
                    {
                        callingScreen.pushDialog(new baseHintDialog(levelHints[currentLevel], null, hintImages[currentLevel]), this);
                    }
                }
                break;
            // Waits out preplayertimer, then starts play with a Go text decal.
            case currentState.preplay:
                preplayertimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (preplayertimer <= 0)
                {
                    screenState = currentState.playing;
                    Aldanex.Audio.Instance.Manager.playSound("levelstart", 200);
                    screenDecals.Add(new ScaleTextDecal(completeFont, new Vector2(640, 360), 1.5f, 1000, 0, "Go"));
                } 
                break;
            case currentState.playing:
                gameLevel.update(gameTime);
                // The level is won when countPainted reaches 0 while piecesActive is false.
                if (gameLevel.countPainted() == 0 && gameLevel.piecesActive == false)
                {
                    screenState = currentState.preDie;
                    // With dieTrans at 0, preDie ends on its first Update with nonzero elapsed
                    // time, which starts the level-end music, sound and toast.
                    dieTrans = 0;
                    gameLevel.drawCursor = false;
                    nextKill = 0;
                    killRow = -1;
                }
                break;
            case currentState.preDie:
                gameLevel.updateEffects(gameTime);
                dieTrans-=gameTime.ElapsedGameTime.Milliseconds;
                
                if (dieTrans < 0)
                {
                    Aldanex.Audio.Instance.Manager.playMusic("levelend", 2000);
                    Aldanex.Audio.Instance.Manager.playSound("levelend", 200);
                    screenDecals.Add(new ScaleImageDecal(welldoneToast, new Vector2(640, 360), 2.5f, 2000, 0, "Level Complete"));
                    screenState = currentState.piecesDying;
                    // The value 2500 doubles as a marker. The first piecesDying frame sees it and
                    // drops it to 2499, so killAll runs only once. It then counts down for about
                    // 2.5 seconds.
                    nextKill = 2500;
                    
                }
                break;
            case currentState.piecesDying:
                gameLevel.updateEffects(gameTime);
                if(nextKill == 2500)
                {
                    nextKill--;
                    gameLevel.killAll();
                    Aldanex.Particles.Instance.Manager.Clear("magic");
                }
                nextKill-=gameTime.ElapsedGameTime.Milliseconds;
                if (nextKill <= 0)
                {
                    screenState = currentState.boardClearing;
                }
                break;
            case currentState.boardClearing:
                gameLevel.updateEffects(gameTime);
                // The slide-off moves a fixed 15 pixels per frame, not scaled by time. Starting
                // from 80, it passes 780 after 47 frames and is clamped on the 48th.
                gameLevel.LevelOffsetY = ((gameLevel.LevelOffsetY) > 780) ? 780 : gameLevel.LevelOffsetY + 15;
                if (gameLevel.LevelOffsetY == 780)
                {
                    screenState = currentState.guiClearing;
                }
                break;
            case currentState.guiClearing:
                // endOfLevel is set first so that the dialog below is pushed only once. endOfLevel
                // has no case of its own and leaves the level idle.
                screenState = currentState.endOfLevel;
                // On the last level in the list, the game-complete dialog is shown instead of the
                // level stats.
                if (M3Game.Game1.instance.gameLevels.levelCount - 1 == M3Game.Game1.instance.gameLevels.currentLevelIndex)
                {
                    callingScreen.pushDialog("gamecomplete",this);
                }
                else
                {
                    // The stats reach LevelCompleteDialog through its static fields, set before
                    // the dialog is pushed.
                    LevelCompleteDialog.cScore = gameLevel.currentScore;
                    LevelCompleteDialog.cTime = gameLevel.levelSeconds;
                    LevelCompleteDialog.cLevel = gameLevel.levelNumber;
                    LevelCompleteDialog.cMatches = gameLevel.matches;
                    if (!Guide.IsTrialMode)
                    {
                        callingScreen.pushDialog("levelComplete", this);
                    }
                    else
                    {
                        // In trial mode, level indexes 0 to 5 continue normally. From index 6 on,
                        // the nag dialog is pushed through the game instance instead of the
                        // calling screen.
                        if (M3Game.Game1.instance.gameLevels.currentLevelIndex < 6)
                        {
                            callingScreen.pushDialog("levelComplete", this);
                        }
                        else
                        {
                            MintGame.instance.pushDialog("nag",this);
                        }
                    }
                }
                break;

        } 
        // Decals and the background keep animating in every state, including the idle ones.
        screenDecals.update(gameTime);
        starField.update(gameTime);
    }

    /// <summary>
    /// Draws back to front: the background, the board, the panel, and the decals on top.
    /// </summary>
    public override void Draw(SpriteBatch spriteBatch)
    {
        starField.draw(spriteBatch);
        gameLevel.draw(spriteBatch);
        

        thePanel.draw(spriteBatch);
        if (infiniteMode)
        {
            spriteBatch.Begin();
            spriteBatch.End();
        }
        screenDecals.draw(spriteBatch);
    }
}
