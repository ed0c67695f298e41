/*
 * A pause dialog that shows a menu of five items. Update reads the activated item by its key and
 * opens Options or Help, asks for confirmation before going back to the title screen, or runs the
 * purchase checks. The purchase item is shown only in trial mode. The game is kept paused on every
 * frame except when a purchase check fails.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.GUI.Modifiers;
using Aldanex.GUI;
using Aldanex.Gamestate;

namespace Match3Game
{
    class PauseDialog : GameDialog
    {
        SpriteFont hudFont;
        Texture2D backGround;
        Texture2D button;

        Menu tMenu;
        GameDialog yesNo;
        public PauseDialog():base()
        {
            // A 700 by 450 box whose top-left corner is at (290, 150).
            this.position = new Vector2(290, 150);
            this.size = new Vector2(700, 450);
        }

        protected override void onShow()
        {
            base.onShow();
            this.tMenu.onShow();
            // Clears any earlier confirmation, so an old "yes" result can't send the player to the
            // title screen again.
            this.yesNo = null;
        }

        public override void LoadContent(ContentManager content)
        {
            backGround = content.Load<Texture2D>("Shared/Dialogs/messagebox");

            this.tMenu = new Menu("menuSelect", "menuClick");
            this.tMenu.vOffset = 95;

            //possibly bad name schemes there hurr
            this.tMenu.addMenuItem("purchase", imageMenuItem.create("Shared\\Buttons\\Purchase", content));
            this.tMenu.addMenuItem("Start", imageMenuItem.create("Shared\\Buttons\\Resume", content));
            this.tMenu.addMenuItem("Options", imageMenuItem.create("Shared\\Buttons\\Options", content));
            this.tMenu.addMenuItem("Help", imageMenuItem.create("Shared\\Buttons\\help", content));
            
            this.tMenu.addMenuItem("Exit", imageMenuItem.create("Shared\\Buttons\\Exit", content));

            
        }
        public override void Update(GameTime gameTime, GameScreen callingScreen, Aldanex.Input.InputState input)
        {
            base.Update(gameTime, callingScreen, input);
            tMenu.update(gameTime, input);

            // In trial mode the purchase item is shown and vOffset is 95. Otherwise it is hidden
            // and vOffset is 145, so the menu sits 50 lower.
            if (Guide.IsTrialMode)
            {
                this.tMenu.getItem("purchase").SetVisible(true);
                this.tMenu.vOffset = 95;
            }
            else
            {
                this.tMenu.getItem("purchase").SetVisible(false);
                this.tMenu.vOffset = 145;
            }

            if (tMenu.getActivated(false) == "Start")
            {
                callingScreen.popDialog();
            }
            if (tMenu.getActivated(false) == "Options")
            {
                callingScreen.pushDialog("options");
            }
            if (tMenu.getActivated(false) == "Help")
            {
                callingScreen.pushDialog("help");
            }
            if (tMenu.getActivated(false) == "Exit")
            {
                // The confirmation dialog is kept in yesNo. Its result is then checked on every
                // frame until it is "yes".
                this.yesNo = callingScreen.pushDialog(new YesNoDialog("Would you like to return to the main menu?"));
            }
            if (this.yesNo != null && this.yesNo.result == "yes")
            {
                callingScreen.changeScreen("titlescreen", new Aldanex.Interface.Transitions.DelayTrans());
            }

            if (tMenu.getActivated(false) == "purchase")
            {
                Microsoft.Xna.Framework.PlayerIndex pIndex = Aldanex.Input.LogicalGamer.GetPlayerIndex(Aldanex.Input.LogicalGamerIndex.One);
                // Each check in turn needs a signed-in gamer for logical player One, then a Live
                // sign-in, then the right to buy content. The first check that fails shows a
                // message and returns early.
                if (Gamer.SignedInGamers[pIndex] == null)
                {
                    callingScreen.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
                    // Because of the early return, the line that sets paused = true at the end of
                    // Update does not run on this frame.
                    return;
                }
                else
                {
                    if (!Gamer.SignedInGamers[pIndex].IsSignedInToLive) 
                    {
                        callingScreen.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
                        return;
                    }
                    else
                    {
                        if (!Gamer.SignedInGamers[pIndex].Privileges.AllowPurchaseContent) 
                        {
                            callingScreen.pushDialog(new OkDialog("You do not have the privileges required to purchase this game, please sign in with an account that can."));
                            return;
                        }
                        else
                        {
                            Guide.ShowMarketplace(pIndex);
                        }
                    }
                }


            }

            callingScreen.mainGame.paused = true;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The background is stretched to fill menuRect, and the menu is drawn centred inside
            // the same rectangle.
            spriteBatch.Draw(backGround, menuRect, null, Color.White);
            tMenu.draw(spriteBatch, menuRect, true, true);
            spriteBatch.End();
        }
    }
}
