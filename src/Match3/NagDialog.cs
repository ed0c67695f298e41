/*
 * A trial-mode dialog that urges the player to buy the game and keeps the game paused while it is
 * open. A closes the dialog and sends "donenag" to its listener. Start checks the signed-in state
 * of logical player one and either explains with an OkDialog why a purchase is not possible or
 * opens the marketplace. On any update where the game is no longer in trial mode, the dialog
 * closes itself and sends the same message. An "ok" message closes it the same way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Aldanex.GUI;
using Aldanex.Gamestate;
using Aldanex.Input;
using Aldanex.Interface.Transitions;
using Aldanex;
namespace Match3
{
    /// <summary>
    /// Nag dialog, prods the user to go and buy the game via the marketplace
    /// </summary>
    class NagDialog : GameDialog
    {
        /// <summary>
        /// Large font
        /// </summary>
        SpriteFont hudFont;

        Texture2D backGround;

        /// <summary>
        /// The nag dialog sprite
        /// </summary>
        Texture2D dialog;

        public NagDialog()
        {
            // The dialog's 350 x 450 area; Draw places its sprite at a fixed screen point instead.
            position = new Vector2(460, 130);
            size = new Vector2(350, 450);
        }

        /// <summary>
        /// The dialog is popped through MintGame.instance and not through a calling screen, and the
        /// listener is notified before the pop.
        /// </summary>
        protected override void processMessage(string message)
        {
            base.processMessage(message);
            if (message == "ok")
            {
                if(listener!=null)
                    listener.sendMessage("donenag");
                MintGame.instance.popDialog();

            }
        }
    

 		public override void LoadContent(ContentManager content)
		{
            hudFont = content.Load<SpriteFont>("Shared/Fonts/largeFont");
            dialog = content.Load<Texture2D>("Shared\\Dialogs\\nag");
		}


		public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
		{
            base.Update(gameTime, callingScreen, input);

            if (input.buttonHit(Buttons.A))
            {
                Aldanex.Audio.Instance.Manager.playSound("menuClick", 100);
                // The listener is copied into a local before the pop, so the message goes to the
                // listener the dialog had when A was pressed.
                IListener l = listener;
                callingScreen.popDialog();
                if (l != null)
                    l.sendMessage("donenag");

            }
            if (input.buttonHit(Buttons.Start))
            {
                // Logical player one is mapped to a physical PlayerIndex, which is the index the
                // SignedInGamers and Guide calls use.
                PlayerIndex pi = Aldanex.Input.LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
                // Three checks run in order: signed in, signed in to Live, then allowed to
                // purchase. The first one that fails shows an OkDialog and returns, skipping the
                // trial-mode check and the pause for this update.
                if (Gamer.SignedInGamers[pi] == null)
                {
                    callingScreen.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
                    return;
                }
                if (!Gamer.SignedInGamers[pi].IsSignedInToLive)
                {
                    callingScreen.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
                    return;
                }
                if (!Gamer.SignedInGamers[pi].Privileges.AllowPurchaseContent)
                {
                    callingScreen.pushDialog(new OkDialog("You do not have the privileges required to purchase this game, please sign in with an account that can."));
                    return;
                }
                Guide.ShowMarketplace(pi);
            }
            // Checked on every update, so this closes the dialog as soon as Guide.IsTrialMode
            // reports false, for example after the full game is running.
            if (!Guide.IsTrialMode)
            {
                IListener l = listener;
                MintGame.instance.popDialog();
                if (l != null)
                    l.sendMessage("donenag");


            }
            callingScreen.mainGame.paused = true;
		}


		public override void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.Begin();
            // Only the nag sprite is drawn, at 240,60.
            spriteBatch.Draw(dialog, new Vector2(240, 60), Color.White);
			spriteBatch.End();
		}


   }
}
