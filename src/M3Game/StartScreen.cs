#region File Description
//-----------------------------------------------------------------------------
// StartScreen.cs
//
// Simple start screen to provide some content to game.
//-----------------------------------------------------------------------------
#endregion
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Aldanex.Gamestate;
using Aldanex.GUI.Modifiers;
using Aldanex.Input;
using Aldanex.GUI;
using Aldanex.Interface.Transitions;

namespace M3Game
{
    /// <summary>
    /// Shows a logo, a loading bar and a "press start" image, and waits for a start press. On a
    /// press it binds the pressing controller or keyboard as logical player One. If no profile is
    /// signed in for that player it pushes an OkDialog with this screen as listener; otherwise it
    /// goes straight to "titlescreen" with a DelayTrans. processMessage also moves to "titlescreen"
    /// on "ok" or "doneload", so the warning dialog leads to the same screen as a signed-in press.
    /// </summary>
    class StartScreen : GameScreen
    {
        SpriteFont hudFont;
        bool started;
        float colAngle;
        SinModifier modifier;
        decalManager decals;

        Texture2D pressStart;
        Texture2D cracker;
        Rectangle crackerRect;
        Texture2D mainLogo;

        /// <summary>
        /// The base handler runs first; either message below ends in the same change to
        /// "titlescreen".
        /// </summary>
        protected override void processMessage(string message)
        {
             base.processMessage(message);
             switch (message)
             {
                 // Pairs with the OkDialog pushed in update, which gets this screen as its
                 // listener.
                 case "ok":
                     this.changeScreen("titlescreen", new DelayTrans());
                     return;
                 case "doneload":
                     this.changeScreen("titlescreen", new DelayTrans());
                     break;
             }
        }

        public StartScreen(MintGame game) : base(game)
        {
            modifier = new SinModifier(0.6f, 0.8f);
        }

        /// <summary>
        /// Load the images and fonts for this screen
        /// </summary>
        public override void loadContent()
        {
            base.loadContent();

            pressStart = content.Load<Texture2D>("Shared/GUI/pressStart");
            backDrop = content.Load<Texture2D>("Match3/Backs/loadingscreen");
            hudFont = content.Load<SpriteFont>("Shared/Fonts/MainYellow");
            cracker = content.Load<Texture2D>(@"Match3\GUI\LoadBar\loadingBarFinal");
            // The bar keeps its texture's own size, with its top-left corner at (450, 500); draw
            // insets the "press start" image from this rectangle.
            crackerRect = new Rectangle(450, 500, cracker.Width, cracker.Height);
            mainLogo = content.Load<Texture2D>(@"Shared\mainLogo");
        }
        /// <summary>
        /// Init the title screen.
        /// </summary>
        public override void init()
        {
            base.init();
        }

        public override void onShow()
        {
            base.onShow();
        }

        public override void onHide()
        {
            base.onHide();
        }

        /// <summary>
        /// Check for start press and then change screen over.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            // paused is set by MintGame.Update while the Guide is visible or the game window is
            // inactive.
            if (!mainGame.paused && input.waitForStartButtonPress())
            {
                // This must come before the sign-in check, because that lookup resolves logical
                // player One to a PlayerIndex.
                input.setLogicalPlayer(LogicalGamerIndex.One, input.lastPlayerStartButton, input.lastPlayerStartKeyboard);
                // A null entry means no profile is signed in on that controller, so progress
                // cannot be tied to a gamer.
                if (Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)] == null)
                {
                    pushDialog(new OkDialog("Progress will not be saved until you sign into a profile"), this);
                }
                else
                {
                    this.changeScreen("titlescreen", new DelayTrans());
                }
            }

            // The modifier advances on every frame, whether or not start was pressed.
            modifier.update(gameTime);
        }

        public override void draw()
        {
            base.draw();
            spriteBatch.Begin();
            spriteBatch.Draw(cracker, crackerRect, Color.White);
            // The inset is 20 px on the left and right and 10 px on the top and bottom. For
            // example, a 400x60 bar at (450, 500) gives a 360x40 image at (470, 510).
            Rectangle lRect = new Rectangle(crackerRect.X + 20, crackerRect.Y + 10, crackerRect.Width - 40, crackerRect.Height - 20);
            spriteBatch.Draw(pressStart, lRect, Color.White);
            spriteBatch.Draw(mainLogo, new Vector2(200, 50), Color.White);
            spriteBatch.End();
        }
    }
}
