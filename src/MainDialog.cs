/*
 * A title-screen dialog that builds a menu of Start, Options and Exit buttons, plus a Purchase
 * button in trial mode, and acts on whichever item the menu reports as activated. Update gives
 * input to the menu, then changes screen, opens dialogs or runs the Xbox Live purchase checks.
 * Quitting goes through a confirmation dialog, and processMessage handles the "yes" and "donenag"
 * replies. For a trial player, those replies show a nag before exiting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using Aldanex.Interface.Transitions;
using Aldanex.Gamestate;
using Aldanex.Input;
using Aldanex.GUI;

using EasyStorage;

class MainDialog : GameDialog
{
    SpriteFont hudFont;

    Texture2D backGround;
    Texture2D button;

    Menu tMenu;

    GameDialog yesNo;

    public MainDialog()
        : base()
    {
        // Fixed placement and size of the dialog in screen pixels.
        position = new Vector2(140, 380);
        size = new Vector2(250, 180);
    }

    protected override void processMessage(string message)
    {

        // Base handling runs first, before the replies below are checked.
        base.processMessage(message);


        // A confirmed quit exits at once for the full version; a trial player sees the nag dialog
        // first.
        if (message == "yes")
        {
            if (!Guide.IsTrialMode)
            {
                MintGame.instance.doExit();
            }
            else
            {
                MintGame.instance.pushDialog("nag", this);
            }
        }
        // If the trial flag has cleared by the time the nag closes, for example after a purchase,
        // the player is thanked instead of the game exiting.
        if (message == "donenag")
        {


            if (!Guide.IsTrialMode)
            {
                MintGame.instance.pushDialog(new OkDialog("Thank you for your purchase!"), this);
            }
            else
            {
                MintGame.instance.doExit();
            }
        }
    }

    public override void LoadContent(ContentManager content)
    {
        tMenu = new Menu("menuSelect", "menuClick");
        tMenu.addMenuItem("Start", imageMenuItem.create(@"Shared\Buttons\play", content));
        // The purchase item only exists when the game starts in trial mode, which is why Update
        // checks it for null before changing its visibility.
        if(Guide.IsTrialMode)
            tMenu.addMenuItem("purchase", imageMenuItem.create(@"Shared\Buttons\Purchase", content));
        tMenu.addMenuItem("Options", imageMenuItem.create(@"Shared\Buttons\Options", content));
        tMenu.addMenuItem("Exit", imageMenuItem.create(@"Shared\Buttons\Exit", content));
    }

    protected override void onShow()
    {
        base.onShow();
    }

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        base.Update(gameTime, callingScreen, input);

        tMenu.update(gameTime, input);
        // Hides the purchase button once the trial flag clears, for example after buying from the
        // marketplace.
        if (Guide.IsTrialMode)
        {
            if (tMenu.getItem("purchase") != null)
            {
                tMenu.getItem("purchase").SetVisible(true);
            }
        }
        else
        {
            if (tMenu.getItem("purchase") != null)
            {
                tMenu.getItem("purchase").SetVisible(false);
            }
        }
        // Item names must match the keys given in LoadContent exactly, including the lowercase
        // "purchase".
        if (tMenu.getActivated(false) == "Start")
        {
            callingScreen.changeScreen("mapscreen", new DelayTrans());
        }
        if (tMenu.getActivated(false) == "purchase")
        {
            // Three checks run in order: a signed-in profile, a Live connection, then purchase
            // privileges. The first one that fails shows an OkDialog and returns, which also skips
            // the Options and Exit checks for this frame.
            PlayerIndex playerIndex = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
            if (Gamer.SignedInGamers[playerIndex] == null)
            {
                callingScreen.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
                return;
            }
            if (!Gamer.SignedInGamers[playerIndex].IsSignedInToLive)
            {
                callingScreen.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
                return;
            }
            if (!Gamer.SignedInGamers[playerIndex].Privileges.AllowPurchaseContent)
            {
                callingScreen.pushDialog(new OkDialog("You do not have the privileges required to purchase this game, please sign in with an account that can."));
                return;
            }
            // Only reached when all three checks pass for player one's controller index.
            Guide.ShowMarketplace(playerIndex);
        }
        if (tMenu.getActivated(false) == "Options")
        {
            callingScreen.pushDialog("options");
        }
        if (tMenu.getActivated(false) == "Exit")
        {
            // The dialog is kept in yesNo, and its answer arrives later through processMessage.
            yesNo = callingScreen.pushDialog(new baseHintDialog("Are you sure you want to quit?"), this);
        }
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Begin();
        // Draw opens and closes its own batch around the menu.
        tMenu.draw(spriteBatch, menuRect, true, true);
        spriteBatch.End();
    }
}
