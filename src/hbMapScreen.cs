/*
 * Shows the level-select map: scrolling background and path art with a star for each of 55 levels,
 * placed from a fixed coordinate table. Update moves the selection with the D-pad, with
 * auto-repeat while held, eases a vertical scroll offset toward a target chosen by level band, and
 * on A starts the selected unlocked level or on B returns to the title screen. Draw reads the same
 * offset so path, stars and background move together, with the current star pulsing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.GUI.Modifiers;
using Aldanex.Gamestate;
using Microsoft.Xna.Framework.Input;
using Aldanex.Input;
using Aldanex;
using Aldanex.Interface.Transitions;

class hbMapScreen : GameScreen
{
	Vector2[] Coords;

	int cLevel;
	SinModifier bMod;
	Texture2D starActive;
	Texture2D starInactive;
	Texture2D selTree;
	Texture2D levelSelLogo;
	Texture2D buttonA;
	Texture2D buttonB;
	SpriteFont levelFont;
	Rectangle fadeRect;
	Texture2D fadeGfk;
	Texture2D mapBack;
	Rectangle mapBackRect;
	int cOffset;
	int targOffSet;
	int moveSlide;
	bool waitSlide;

	/// <summary>
	/// Fills the 55 star positions in path-art pixels, indexed by level; draw adds the scroll
	/// offset to each.
	/// </summary>
	private void initBaubles()
	{
		Coords = new Vector2[55];
		Coords[0].X = 87;
		Coords[0].Y = 693;

		Coords[1].X = 121;
		Coords[1].Y = 698;

		Coords[2].X = 152;
		Coords[2].Y = 712;

		Coords[3].X = 181;
		Coords[3].Y = 725;

		Coords[4].X = 212;
		Coords[4].Y = 740;

		Coords[5].X = 241;
		Coords[5].Y = 755;

		Coords[6].X = 271;
		Coords[6].Y = 769;

		Coords[7].X = 300;
		Coords[7].Y = 781;

		Coords[8].X = 334;
		Coords[8].Y = 788;

		Coords[9].X = 370;
		Coords[9].Y = 788;

		Coords[10].X = 404;
		Coords[10].Y = 781;

		Coords[11].X = 438;
		Coords[11].Y = 771;

		Coords[12].X = 471;
		Coords[12].Y = 761;

		Coords[13].X = 503;
		Coords[13].Y = 750;

		Coords[14].X = 536;
		Coords[14].Y = 746;

		Coords[30].X = 519;
		Coords[30].Y = 691;

		Coords[29].X = 489;
		Coords[29].Y = 681;

		Coords[28].X = 460;
		Coords[28].Y = 665;

		Coords[27].X = 432;
		Coords[27].Y = 648;

		Coords[26].X = 401;
		Coords[26].Y = 636;

		Coords[25].X = 368;
		Coords[25].Y = 627;

		Coords[24].X = 333;
		Coords[24].Y = 626;

		Coords[23].X = 300;
		Coords[23].Y = 629;

		Coords[22].X = 270;
		Coords[22].Y = 635;

		Coords[21].X = 237;
		Coords[21].Y = 642;

		Coords[20].X = 205;
		Coords[20].Y = 649;

		Coords[19].X = 174;
		Coords[19].Y = 652;

		Coords[18].X = 141;
		Coords[18].Y = 646;

		Coords[17].X = 111;
		Coords[17].Y = 627;

		Coords[16].X = 87;
		Coords[16].Y = 601;

		Coords[15].X = 71;
		Coords[15].Y = 567;

		Coords[31].X = 98;
		Coords[31].Y = 494;

		Coords[32].X = 149;
		Coords[32].Y = 474;

		Coords[33].X = 197;
		Coords[33].Y = 493;

		Coords[34].X = 244;
		Coords[34].Y = 520;

		Coords[35].X = 291;
		Coords[35].Y = 544;

		Coords[36].X = 344;
		Coords[36].Y = 555;

		Coords[37].X = 397;
		Coords[37].Y = 542;

		Coords[38].X = 449;
		Coords[38].Y = 527;

		Coords[45].X = 441;
		Coords[45].Y = 474;

		Coords[44].X = 399;
		Coords[44].Y = 435;

		Coords[43].X = 348;
		Coords[43].Y = 407;

		Coords[42].X = 286;
		Coords[42].Y = 408;

		Coords[41].X = 232;
		Coords[41].Y = 425;

		Coords[40].X = 177;
		Coords[40].Y = 413;

		Coords[39].X = 150;
		Coords[39].Y = 366;

		Coords[46].X = 193;
		Coords[46].Y = 286;

		Coords[47].X = 261;
		Coords[47].Y = 294;

		Coords[48].X = 318;
		Coords[48].Y = 339;

		Coords[49].X = 386;
		Coords[49].Y = 317;

		Coords[52].X = 364;
		Coords[52].Y = 256;

		Coords[51].X = 300;
		Coords[51].Y = 213;

		Coords[50].X = 227;
		Coords[50].Y = 191;

		Coords[53].X = 277;
		Coords[53].Y = 139;

		Coords[54].X = 289;
		Coords[54].Y = 48;
	}


	public override void loadContent()
	{
		base.loadContent();
		mapBack = content.Load<Texture2D>("Match3\\Backs\\mapbackground");
		selTree = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\levelSelect");
		levelSelLogo = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\selectLevel");
		starActive = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\staractive");
		starInactive = content.Load<Texture2D>("Match3\\Screens\\LevelSelect\\starinactive");
		levelFont = content.Load<SpriteFont>("Shared\\Fonts\\MainYellow");
		buttonA = content.Load<Texture2D>("Shared\\GUI\\ButtonA");
		buttonB = content.Load<Texture2D>("Shared\\GUI\\ButtonB");
		fadeGfk = content.Load<Texture2D>("Match3\\Tiles\\Underlays\\cellpane");
		fadeRect = new Rectangle(0, 600, MintGame.SCREENW, 120);
		mapBackRect = new Rectangle(0, 0, 1280, 1280);
	}

	/// <summary>
	/// Maps a level index to a scroll target in pixels, e.g. level 20 gives 150 and level 50 gives
	/// -50; later bands give smaller offsets, which draw turns into a smaller upward shift so
	/// higher parts of the map come into view.
	/// </summary>
	public int getYOffset(int levelNo)
	{
		if (levelNo < 15)
		{
			return 250;
		}
		else if (levelNo >= 15 && levelNo <= 30)
		{
			return 150;
		}
		else if (levelNo >= 31 && levelNo <= 38)
		{
			return 50;
		}
		else if (levelNo >= 39 && levelNo <= 45)
		{
			return -30;
		}
		else
		{
			return -50;
		}
	}

	public hbMapScreen(MintGame game)
		: base(game)
	{
		initBaubles();
		bMod = new SinModifier(1f, 0.5f);
		cOffset = 0;
		// cLevel is still 0 here, so the first target is 250 while cOffset starts at 0, and the
		// map scrolls into place over 50 updates.
		targOffSet = this.getYOffset(cLevel);
	}

	public override void onShow()
	{
		base.onShow();
		cLevel = M3Game.Game1.instance.gameLevels.currentLevelIndex;
	}

	public override void update(GameTime gameTime)
	{
		base.update(gameTime);

		// moveSlide is a repeat timer in milliseconds that runs every frame and wraps to 0 after
		// passing 200; held-button steps below only happen on the frame it is 0.
		moveSlide += gameTime.ElapsedGameTime.Milliseconds;
		if (moveSlide > 200)
		{
			moveSlide = 0;
		}

		bMod.update(gameTime);

		// The view moves 5 pixels per update toward the target, e.g. going from 250 to 150 takes
		// 20 updates; the target is refreshed afterward, so a new selection affects the next
		// frame's step.
		if (cOffset < targOffSet)
		{
			cOffset += 5;
		}
		else if (cOffset > targOffSet)
		{
			cOffset -= 5;
		}

		targOffSet = this.getYOffset(cLevel);

		// A fresh press steps once immediately and arms waitSlide, so holding the button skips the
		// first wrap of the timer; after that a step happens at each wrap, roughly every 200 ms.
		if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.DPadRight))
		{
			waitSlide = true;
			moveSlide = 1;
			cLevel++;
			// Moving right stops at index 54 and steps back if the next level is locked, so a
			// right move cannot land on a locked level.
			if (cLevel == 55)
			{
				cLevel = 54;
			}

			if (!M3Game.Game1.instance.gameLevels[cLevel].unlocked)
			{
				cLevel--;
			}
		}

		if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.DPadLeft))
		{
			waitSlide = true;
			moveSlide = 1;
			cLevel--;
			if (cLevel == -1)
			{
				cLevel = 0;
			}
		}

		if (input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.DPadRight))
		{
			// Setting moveSlide to 1 on a press keeps this check false in the same frame, so a
			// press and a hold never both step at once.
			if (moveSlide == 0)
			{
				if (waitSlide)
				{
					waitSlide = false;
					moveSlide = 1;
				}
				else
				{
					moveSlide = 1;
					cLevel++;
					if (cLevel == 55)
					{
						cLevel = 54;
					}

					if (!M3Game.Game1.instance.gameLevels[cLevel].unlocked)
					{
						cLevel--;
					}
				}
			}
		}

		if (input.playerInputs[LogicalGamerIndex.One].buttonDown(Buttons.DPadLeft))
		{
			if (moveSlide == 0)
			{
				if (waitSlide)
				{
					waitSlide = false;
					moveSlide = 1;
				}
				else
				{
					moveSlide = 1;
					cLevel--;
					if (cLevel == -1)
					{
						cLevel = 0;
					}
				}
			}
		}

		if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.B))
		{
			this.mainGame.changeScreen("titlescreen", new DelayTrans());
		}

		if (input.playerInputs[LogicalGamerIndex.One].buttonHit(Buttons.A))
		{
			// Only an unlocked level starts: its index becomes the current level, the player info
			// is written out when a storage device has been selected, and the game screen is
			// entered.
			LevelInfo curL = M3Game.Game1.instance.gameLevels[cLevel];
			if (curL.unlocked)
			{ 
				Aldanex.Audio.Instance.Manager.playSound("menuClick", 100);
				this.mainGame.getScreen("m3game");
				M3Game.Game1.instance.gameLevels.currentLevelIndex = cLevel;
				if (M3Game.Game1.instance.storageState == M3Game.Game1.storageDeviceState.selectedStorage)
				{
					M3Game.Game1.instance.playerInfo.pushToFile();
				}
				this.mainGame.changeScreen("m3game", new DelayTrans());
			}
		}

	}

	public override void draw()
	{
		base.draw();

		Vector2 offSetVect = new Vector2(50, -cOffset);

		spriteBatch.Begin();
		// The background scrolls at 15/28 of the path's speed; e.g. with cOffset 250 the Y is
		// (int)(15/28 × -200) - 150 = -107 - 150 = -257.
		mapBackRect = new Rectangle(0, (int)((15.0f / 28.0f) * ((int)offSetVect.Y + 50))-150, 1280, 1280);
		spriteBatch.Draw(mapBack, mapBackRect, Color.White);
		spriteBatch.Draw(selTree, offSetVect, Color.White);

		for (int i = 0; i < Coords.Length; i++)
		{
			LevelInfo l = M3Game.Game1.instance.gameLevels[i];
			if (l != null && l.unlocked)
			{
				if (i != cLevel)
				{
					// Stars are drawn about the point 12.5, 12.5 of their texture, so each
					// coordinate is the point the star is placed and scaled around.
					spriteBatch.Draw(starActive, Coords[i] + offSetVect, null, Color.White, 0.0f, new Vector2(12.5f, 12.5f),
						1.0f, SpriteEffects.None, 0.0f);
				}
				else
				{
					// The selected unlocked star is drawn at 1 plus the sine modifier's value,
					// giving it a pulse; a locked or missing level draws the inactive star.
					float scale = bMod.scaleFloat(1.0f);
					spriteBatch.Draw(starActive, Coords[i] + offSetVect, null, Color.White, 0.0f, new Vector2(12.5f, 12.5f),
						1.0f + scale, SpriteEffects.None, 0.0f);
				}
			}
			else
			{
				spriteBatch.Draw(starInactive, Coords[i] + offSetVect, null, Color.White, 0.0f, new Vector2(12.5f, 12.5f),
					1.0f, SpriteEffects.None, 0.0f);
			}
		}

		spriteBatch.Draw(levelSelLogo, new Vector2(447, 50), Color.White);
		spriteBatch.Draw(fadeGfk, fadeRect, Color.White);
		textUtil.drawTextCentered(spriteBatch, levelFont, "Back", new Vector2(300, 640), true, true);
		// Levels are shown 1-based, so index 0 reads Level 1.
		textUtil.drawTextCentered(spriteBatch, levelFont, "Level " + (cLevel + 1).ToString(), new Vector2(640, 640), true, true);
		textUtil.drawTextCentered(spriteBatch, levelFont, "Play ", new Vector2(980, 640), true, true);
		spriteBatch.Draw(buttonB, new Vector2(200, 610), Color.White);
		spriteBatch.Draw(buttonA, new Vector2(1020, 610), Color.White);
		spriteBatch.End();
	}

}
