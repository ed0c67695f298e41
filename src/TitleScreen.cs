/*
 * Runs the title screen: a horizontal image menu over a backdrop, logo and looping fire animation,
 * with each menu choice routed in update to a screen change, a named dialog, the marketplace or
 * exit. In trial mode, exit goes through a nag dialog, whose reply messages arrive in
 * processMessage and decide between exiting and thanking the player. Menu input is only read while
 * the game is not paused, so an open dialog that sets the paused flag keeps the menu still.
 */
using Match3Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Audio;
using Aldanex.Gamestate;
using Aldanex;
using Aldanex.GUI;
using Aldanex.Input;
using Aldanex.Interface.Transitions;

class TitleScreen : GameScreen
{
	Texture2D mainLogo;
	SpriteFont hudFont;
	Texture2D backGround;
	HMenu tMenu;

	GameDialog yesNo;

	Vector2 position;
	Vector2 size;
	Rectangle menuRect;

	Texture2D fireStrip;
	BlockAnim fireAnim;
	Rectangle fireRect;

	public override void onShow()
	{
		base.onShow();
		// A new LoadDialog is pushed every time the screen is shown, on top of any dialogs already
		// on its stack.
		pushDialog(new LoadDialog());
	}

	public override void onEnterTrans()
	{
		base.onEnterTrans();
		Aldanex.Audio.Instance.Manager.playMusic("title", 2500);
	}

	public TitleScreen(MintGame game)
		: base(game)
	{
		position = new Vector2(140, 380);
		size = new Vector2(250, 180);
		menuRect = new Rectangle(0, 0, 0, 0);
	}

	protected override void processMessage(string message)
	{
		base.processMessage(message);
		// A "yes" reply exits directly for full versions; trial players see the nag dialog first,
		// and its "donenag" reply is handled below.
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

		if (message == "donenag")
		{
			// Guide.IsTrialMode is read again after the nag: if it is now false a thank-you dialog
			// replaces the exit.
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

	public override void loadContent()
	{
		base.loadContent();
		tMenu = new HMenu("menuSelect", "menuClick");
		tMenu.position = new Vector2(200, 620);
		tMenu.addMenuItem("Help", Aldanex.GUI.imageMenuItem.create("Shared\\Buttons\\help", content));
		tMenu.addMenuItem("Options", Aldanex.GUI.imageMenuItem.create("Shared\\Buttons\\Options", content));
		tMenu.addMenuItem("Start", Aldanex.GUI.imageMenuItem.create("Shared\\Buttons\\play", content));
		tMenu.addMenuItem("Credits", Aldanex.GUI.imageMenuItem.create("Shared\\Buttons\\Credits", content));
		tMenu.addMenuItem("Exit", Aldanex.GUI.imageMenuItem.create("Shared\\Buttons\\Exit", content));

		// Start is the item highlighted when the menu first appears.
		tMenu.setActive("Start");
		backDrop = content.Load<Texture2D>("Match3/Backs/title");
		hudFont = content.Load<SpriteFont>("Shared/Fonts/MainYellow");
		mainLogo = content.Load<Texture2D>("Shared\\mainLogo");
		fireStrip = content.Load<Texture2D>("Shared\\particles\\fireanim");
		// fireRect stretches the current animation frame to 218 by 203 pixels at that screen
		// position in draw.
		fireAnim = new BlockAnim(137, 128, 5);
		fireAnim.setTexture(fireStrip);
		fireRect = new Rectangle(537, 350, 218, 203);

	}

	public override void update(GameTime gameTime)
	{
		base.update(gameTime);
		// The fire keeps animating even while a dialog has paused the game.
		fireAnim.animate = true;
		fireAnim.update(gameTime);

		if (!mainGame.paused)
		{
			InputState curState = this.input.playerInputs[LogicalGamerIndex.One];
			this.tMenu.update(gameTime, curState);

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


			if (tMenu.getActivated(false) == "Start")
			{
				changeScreen("mapscreen", new DelayTrans());
			}

			if (tMenu.getActivated(false) == "purchase")
			{
				// Purchase needs a signed-in profile for player one with Live access and purchase
				// privileges; each missing requirement shows its own message and returns before
				// any later menu check.
				PlayerIndex idx =  LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One); 

				if (Gamer.SignedInGamers[idx] == null)
				{
					this.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
					return;
				}
				else if (!Gamer.SignedInGamers[idx].IsSignedInToLive)
				{
					this.pushDialog(new OkDialog("You need to be signed in with a valid account to purchase this game"));
					return;
				}
				else if (!Gamer.SignedInGamers[idx].Privileges.AllowPurchaseContent)
				{
					this.pushDialog(new OkDialog("You do not have the privileges required to purchase this game, please sign in with an account that can."));
					return;
				}
				else
				{
					Guide.ShowMarketplace(idx);

				}

			}

			if (tMenu.getActivated(false) == "Options")
			{
				this.pushDialog("options");
			}

			if (tMenu.getActivated(false) == "Credits")
			{
				this.pushDialog("credits");
			}

			if (tMenu.getActivated(false) == "Help")
			{
				this.pushDialog("help");

			}



			if (tMenu.getActivated(false) == "Exit")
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
		}

	}


	public override void draw()
	{
		base.draw();
		spriteBatch.Begin();

		spriteBatch.Draw(mainLogo, new Vector2(200, 50), Color.White);
		spriteBatch.Draw(fireStrip, fireRect, fireAnim.currentRect, Color.White);

		tMenu.draw(spriteBatch, menuRect, true, true);

		spriteBatch.End();
	}

}
