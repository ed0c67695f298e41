/*
 * A level-select screen that shows the level thumbnails in two columns, with two rows visible at a
 * time inside a clipped window. The selection is held as selX (column 0 or 1), selY (visible row 0
 * or 1) and yOffset (rows scrolled), so the chosen level is (yOffset + selY) * 2 + selX. While the
 * game is not paused, update handles Start (back to the title screen), stepping an active slide,
 * and otherwise A, the D-pad and held D-pad auto-scroll. draw uses the same state to place the
 * thumbnails and the highlight.
 */
using System;
using M3Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.Gamestate;
using Microsoft.Xna.Framework.Content;
using Aldanex.Interface.Transitions;

using Microsoft.Xna.Framework.Input;
using Aldanex;

namespace Match3
{
    class MapScreen : GameScreen
    {
        /// <summary>
        /// The pixel spacing between thumbnail rows, and also the distance one slide travels. At 10
        /// pixels per update, a slide takes 23 updates.
        /// </summary>
        const int vDiff = 230;

        Texture2D noThumb;
        Texture2D levelLocked;
        Texture2D levelSelect;

        SpriteFont levelFont;
        SpriteFont titleFont;

        /// <summary>
        /// The number of rows scrolled past, which is the grid row shown in the top slot when no
        /// slide is running.
        /// </summary>
        int yOffset = 0;
		int selX=0, selY=0;

        /// <summary>
        /// The extra pixel offset while a slide runs. It stays between -vDiff and vDiff and is set
        /// back to 0 when yOffset is committed.
        /// </summary>
        int slideY = 0;
        int slideDir = 0;
        bool sliding = false;

        /// <summary>
        /// The hold counter for auto-scrolling. It rises while up or down is held on the edge row
        /// and falls by 1 on each update that is not sliding.
        /// </summary>
        int slideDelay = 0;

        public MapScreen(MintGame game)
            : base(game)
        {
        }

        public override void loadContent()
        {
            base.loadContent();
            levelLocked = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\levelLocked");
            levelSelect = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\levelSelect");
            noThumb = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\previewUnavailable");

            levelFont = content.Load<SpriteFont>("Shared\\Fonts\\MainYellow");
            titleFont = content.Load<SpriteFont>("Shared\\Fonts\\largeFont");


        }

        public override void init()
        {
            base.init();
        }


        /// <summary>
        /// Every visit starts at level 0 with no slide running. slideDir is not reset, but it is
        /// only read while sliding is true.
        /// </summary>
        public override void onPreShow()
        {
            base.onPreShow();
            selX = 0;
            selY = 0;
            yOffset = 0;

            slideY = 0;
            sliding = false;

            slideDelay = 0;
        }


        /// <summary>
        /// Only starts the animation. yOffset changes when update finishes the slide, not here.
        /// </summary>
        void slideGrid(int direction)
        {
            slideDir = direction;
            sliding = true;

            Aldanex.Audio.Instance.Manager.playSound("menuSelect",100);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (!mainGame.paused)
			{
				if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonHit(Buttons.Start))
				{
					mainGame.changeScreen("titlescreen",new DelayTrans());
				}

                if (sliding)
                {
                    // With slideDir 1, slideY goes 10, 20 and so on up to 230. At 230 the slide
                    // ends, yOffset goes up by 1 and slideY goes back to 0. Abs lets slideDir -1
                    // end the same way at -230.
                    slideY += slideDir * 10;

                    if (System.Math.Abs(slideY) >= vDiff)
                    {
                        sliding = false;
                        slideY = 0;
                        yOffset += slideDir;
                    }
                }
                else
                {
                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonHit(Buttons.A))
                    {
                        // For example, yOffset 3, selY 1 and selX 0 select index 8, which is the
                        // left level of the lower visible row. Locked levels ignore A.
                        LevelInfo l = Game1.instance.gameLevels[yOffset * 2 + selY * 2 + selX];
                        if (l.unlocked)
                        {
                            Aldanex.Audio.Instance.Manager.playSound("menuClick", 100);
                            GameScreen gs = mainGame.getScreen("m3game");
                            // The game screen's content is loaded here if it is not loaded yet,
                            // before the level index is set and the screen changes.
                            if (!gs.isLoaded) gs.loadContent();

                            Game1.instance.gameLevels.currentLevelIndex = yOffset * 2 + selY * 2 + selX;

                            mainGame.changeScreen("m3game",new DelayTrans());
                        }
                    }

                    // selX moves only between 0 and 1, and each direction works only from the
                    // opposite column.
                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonHit(Buttons.DPadRight) && selX == 0)
                    {
                        ++selX;
                        Aldanex.Audio.Instance.Manager.playSound("menuSelect",100);
                    }

                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonHit(Buttons.DPadLeft) && selX == 1)
                    {
                        --selX;
                        Aldanex.Audio.Instance.Manager.playSound("menuSelect",100);
                    }

                    // Up moves the highlight to the top visible row. If it is already there, the
                    // grid slides up unless it is already at yOffset 0.
                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonHit(Buttons.DPadUp))
                    {
                        slideDelay = 0;

                        if (selY == 1)
                        {
                            selY = 0;
                            Aldanex.Audio.Instance.Manager.playSound("menuSelect",100);
                        }
                        else if (yOffset > 0)
                            slideGrid(-1);
                    }

                    // Down moves to the bottom row, or else slides down. yOffset is capped at
                    // levelCount / 2 - 2, so with 10 levels (5 rows) it stops at 3, leaving the
                    // last two rows visible.
                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonHit(Buttons.DPadDown))
                    {
                        slideDelay = 0;

                        if (selY == 0)
                        {
                            selY = 1;
                            Aldanex.Audio.Instance.Manager.playSound("menuSelect",100);
                        }

                        else if (yOffset < Game1.instance.gameLevels.levelCount / 2 - 2)
                            slideGrid(1);
                    }

                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonDown(Buttons.DPadUp)&& selY==0)
                    {
                        if (!sliding && slideDelay < 40)
                        {
                            slideDelay += 2;
                        }
                        else if (yOffset > 0)
                            slideGrid(-1);
                    }
                    // The same hold-to-repeat logic as holding up, for down on the bottom row,
                    // with the same yOffset limit as a single press.
                    if (input.playerInputs[Aldanex.Input.LogicalGamerIndex.One].buttonDown(Buttons.DPadDown) && selY == 1)
                    {
                        if (!sliding && slideDelay < 40)
                        {
                            slideDelay += 2;
                        }
                        else if (yOffset < Game1.instance.gameLevels.levelCount / 2 - 2)
                            slideGrid(1);
                    }


                    // Decays toward 0 and never goes below it, so a brief hold that does not reach
                    // 40 fades away.
                    slideDelay = slideDelay == 0 ? 0 : slideDelay - 1;

                }
            }
        }

        // Handed to SpriteBatch.Begin to clip the thumbnails.
        static readonly RasterizerState scissor = new RasterizerState { ScissorTestEnable = true };

        public override void draw()
        {
            base.draw();

            // The current scissor rectangle is saved here and restored after the clipped batch, so
            // later drawing is not clipped.
            Rectangle oldR = mainGame.GraphicsDevice.ScissorRectangle;

            // The clip window runs from x 200 to 1100 and y 130 to 590. That fits two 215-pixel
            // rows at y 140 and 370 and hides thumbnails that have scrolled outside it.
            mainGame.GraphicsDevice.ScissorRectangle = new Rectangle(200, 130, 900, 460);

            // The scissor rasterizer state is what makes the GraphicsDevice's ScissorRectangle
            // take effect for this batch.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, scissor);

            for (int col = 0; col < 2; ++col)
                for (int row = 0; row < Game1.instance.gameLevels.levelCount / 2; ++row)
                {
                    LevelInfo l = Game1.instance.gameLevels[row * 2 + col];
                    Texture2D tex = l.levelThumb;
                    int x = 215 + col * 500;
                    // For example, row 3 with yOffset 2 and no slide gives 140 + 690 - 460 = 370,
                    // the lower slot. slideY moves every row together while a slide runs.
                    int y = 140+row*vDiff-yOffset*vDiff-slideY;

                    if (l.unlocked)
                    {
                        if (tex != null)
                            spriteBatch.Draw(tex, new Rectangle(x, y, 350, 215), Color.White);
                        else
                            spriteBatch.Draw(noThumb, new Rectangle(x, y, 350, 215), Color.White);
                    }
                    else
                        spriteBatch.Draw(levelLocked, new Rectangle(x, y, 350, 215), Color.White);
                }

			// Uses the same index formula as the A handler, so the name shown always matches the
			// level that A would start.
			LevelInfo level = Game1.instance.gameLevels[yOffset * 2 + selY * 2 + selX];
            // An empty or null levelName falls back to "Level " followed by levelNumber.
            string levelText = level.levelName!=null && level.levelName!="" ? level.levelName : "Level " +level.levelNumber.ToString();
            
            // The highlight ignores yOffset and slideY, so it stays in its slot while the
            // thumbnails slide underneath it.
            spriteBatch.Draw(levelSelect, new Rectangle(215 + selX * 500, 140+selY*vDiff, 350, 215), Color.White);
            
            spriteBatch.End();

            mainGame.GraphicsDevice.ScissorRectangle = oldR;
            spriteBatch.Begin();

            // Both strings are centred on x 640 by subtracting half their measured width, and they
            // are drawn without clipping.
            spriteBatch.DrawString(titleFont, "LEVEL SELECT", new Vector2(640 - titleFont.MeasureString("LEVEL SELECT").X / 2, 50), Color.White);
            spriteBatch.DrawString(levelFont, levelText, new Vector2(640 - levelFont.MeasureString(levelText).X / 2, 620), Color.White);

            spriteBatch.End();
        }


    }
}
