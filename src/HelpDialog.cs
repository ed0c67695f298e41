/*
 * A help panel shown as a dialog on top of a screen: it loads its art from the content manager,
 * draws the help image with an OK button, and closes itself through the calling screen's popDialog
 * when A or B is hit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;
using Aldanex.Input;
using Aldanex.Audio;

class HelpDialog : GameDialog
{
	SpriteFont hudFont;
	Texture2D backGround;
	Texture2D dialog;
	Texture2D okButton;

	public HelpDialog()
	{
		position = new Vector2(240, 60);
		size = new Vector2(800, 600);
	}

	public override void LoadContent(ContentManager content)
	{
		hudFont = content.Load<SpriteFont>("Shared/Fonts/largeFont");
		dialog = content.Load<Texture2D>("Shared\\Dialogs\\help");
		okButton = content.Load<Texture2D>("Shared/Buttons/okMO");
	}

	public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
	{
		base.Update(gameTime, callingScreen, input);
		if (input.buttonHit(Buttons.A))
		{
			Aldanex.Audio.Instance.Manager.playSound("menuClick", 100);
			callingScreen.popDialog();
		}

		if (input.buttonHit(Buttons.B))
		{
			Aldanex.Audio.Instance.Manager.playSound("menuClick", 100);
			callingScreen.popDialog();
		}

		// Because GameScreen.update stops walking the dialog stack once mainGame.paused is true,
		// setting it here keeps dialogs beneath this one from receiving input.
		callingScreen.mainGame.paused = true;
	}



	public override void Draw(SpriteBatch spriteBatch)
	{
		spriteBatch.Begin();
		spriteBatch.Draw(dialog, new Vector2(240, 60), Color.White);
		spriteBatch.Draw(okButton, new Vector2(620, 540), Color.White);
		spriteBatch.End();
	}

}
