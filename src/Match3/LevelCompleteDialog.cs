/*
 * A modal dialog that shows the result of a finished level, read from four static fields that must
 * be set before it is shown. Each Update formats cTime into levelTimeString and keeps the game
 * paused. When A is pressed, it moves the level list to the next level. If that level exists, it
 * unlocks it, pushes a SaveDialog and writes the player info to file when storage is selected. In
 * every case it then changes to "mapscreen". Draw lays out the labels and values relative to
 * menuRect.
 */
using System;
using M3Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.GUI;
using Aldanex.Gamestate;
using Aldanex.Input;
using Aldanex.Interface.Transitions;
using Aldanex;
namespace Match3
{
    /// <summary>
    /// Level complete dialog, shows the score, matches and time of the finished level
    /// </summary>
    class LevelCompleteDialog : GameDialog
    {
        /// <summary>
        /// Large font
        /// </summary>
        SpriteFont hudFont;


        /// <summary>
        /// Font used for drawing the dialog text
        /// </summary>
        SpriteFont textFont ;

        /// <summary>
        /// Background of the dialog
        /// </summary>
        Texture2D backGround;

        /// <summary>
        /// Dialog sprite
        /// </summary>
        Texture2D dialog;


        /// <summary>
        /// Sprite for confirm button
        /// </summary>
        Texture2D aButton;

        /// <summary>
        /// The time spent on the current level, in seconds
        /// </summary>
        public static int cTime ;

        /// <summary>
        /// The level just completed
        /// </summary>
        public static int cLevel;

        /// <summary>
        /// The players ending score
        /// </summary>
        public static int cScore ;

        /// <summary>
        /// Matches made during the level
        /// </summary>
        public static int cMatches;


        /// <summary>
        /// Rebuilt from cTime on every Update. It stays empty until the first Update, so a Draw
        /// before that shows no time.
        /// </summary>
        string levelTimeString;

        public LevelCompleteDialog()
        {
            // The dialog's fixed 700 x 420 area on screen, with its top-left corner at 290,150.
            position = new Vector2(290, 150);
            size = new Vector2(700, 420);
            levelTimeString = "";
        }


 		public override void LoadContent(ContentManager content)
		{
            // Draw uses textFont for all of its text.
            hudFont = content.Load<SpriteFont>("Shared/Fonts/largeFont");
            textFont = content.Load<SpriteFont>("Shared/Fonts/mainYellow");

            backGround = content.Load<Texture2D>("Shared/Dialogs/messagebox");

            aButton = content.Load<Texture2D>("Shared/Buttons/okMO");
		}

        protected override void onShow()
        {
            base.onShow();
        }


		public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
		{
            base.Update(gameTime, callingScreen, input);

            if (input.buttonHit(Buttons.A))
            {

                // The index is increased before the check. The next level is unlocked and saved
                // only if currentLevel returns a level for the new index; the change to the map
                // screen happens either way.
                Game1.instance.gameLevels.currentLevelIndex += 1;
                if (Game1.instance.gameLevels.currentLevel != null)
                {
                    Game1.instance.gameLevels.currentLevel.unlocked = true;
                    callingScreen.pushDialog(new SaveDialog());
                    // The player info is written to file only when the storage state is
                    // selectedStorage; otherwise the unlock is kept only in memory.
                    if (Game1.instance.storageState == Game1.storageDeviceState.selectedStorage)
                        Game1.instance.playerInfo.pushToFile();
                }

                callingScreen.changeScreen("mapscreen",new DelayTrans());

            }
            // Hours are shown only when they are not zero. For example, cTime 3725 gives
            // "01:02:05", and cTime 125 gives "02:05".
            TimeSpan t = TimeSpan.FromSeconds(cTime);
            if (t.Hours > 0)
            {
                
                levelTimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
            }
            else
            {
                levelTimeString = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            }


            // Set on every Update, so the game behind the dialog stays paused for as long as the
            // dialog is being updated.
            callingScreen.mainGame.paused = true;
		}


		public override void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.Begin();
            spriteBatch.Draw(backGround, menuRect, Color.White);
            // cLevel is shown one-based, so cLevel 0 is displayed as "Level 1".
            textUtil.drawTextCentered(spriteBatch, textFont, "Level  " + (cLevel + 1).ToString(), new Vector2(menuRect.X + menuRect.Width / 2, menuRect.Y + 50),true,false);

            // The labels are centred 50 pixels left of the dialog's centre line. Their values
            // start 100 pixels further right, at 50 pixels right of the centre.
            int xp = menuRect.X + menuRect.Width / 2-50;
            textUtil.drawTextCentered(spriteBatch, textFont, "Score", new Vector2(xp, menuRect.Y + 130),true,false);
            textUtil.drawTextCentered(spriteBatch, textFont, "Matches", new Vector2(xp, menuRect.Y + 180),true,false);
            textUtil.drawTextCentered(spriteBatch, textFont, "Time", new Vector2(xp, menuRect.Y + 230),true,false);

            spriteBatch.DrawString(textFont, cScore.ToString(), new Vector2(xp+100, menuRect.Y + 130),Color.White);
            spriteBatch.DrawString(textFont, cMatches.ToString(), new Vector2(xp + 100, menuRect.Y + 180), Color.White);
            spriteBatch.DrawString(textFont, levelTimeString, new Vector2(xp+100, menuRect.Y + 230), Color.White);
            // The confirm button is drawn starting 25 pixels left of centre, below the three rows
            // of results.
            spriteBatch.Draw(aButton, new Vector2(menuRect.X + menuRect.Width/2-25, menuRect.Y + 300), Color.White);
			spriteBatch.End();
		}


   }
}
