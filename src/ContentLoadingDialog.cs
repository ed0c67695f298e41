/*
 * Loading screen that draws the logo, a "loading" label and a progress bar. The four-argument
 * Update stores the caller's percentage and then runs the normal Update, which resizes the filled
 * bar from it, so the bar moves only when the caller passes a new value. LoadContent must run
 * first, because the bar sizes come from the loaded textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Aldanex.Input;
using Aldanex.Gamestate;

class ContentLoadingDialog : GameDialog
{
    int dots = 0;
    int nextDot = 0;

    SpriteFont mainFont;

	Texture2D loadEmpty;
	Texture2D loadFull;

    Rectangle loadingBarSource;
    Rectangle loadingBarDest;

	Rectangle loadingBarFullSource;
	Rectangle loadingBarFullDest;

	Texture2D mainLogo;
	Texture2D loadingTexture;

    int percent = 0;

    public override void LoadContent(ContentManager content)
    {
        base.LoadContent(content);

        mainFont = content.Load<SpriteFont>("Shared/Fonts/mainYellow");

		mainLogo = content.Load<Texture2D>("Shared\\mainLogo");
		loadingTexture = content.Load<Texture2D>(@"Match3\GUI\LoadBar\loading");
		loadEmpty = content.Load<Texture2D>(@"Match3\GUI\LoadBar\loadingbarEmpty");
		loadFull = content.Load<Texture2D>(@"Match3\GUI\LoadBar\loadingBar");

        loadingBarSource = new Rectangle(0, 0, loadEmpty.Width, loadEmpty.Height);
		loadingBarDest = new Rectangle(450, 500, loadEmpty.Width, loadEmpty.Height);

		// The filled bar has zero width until the first Update, so it is hidden at the start.
		loadingBarFullSource = new Rectangle(0, 0, 0, loadEmpty.Height);
		loadingBarFullDest = new Rectangle(0, 0, 0, loadEmpty.Height);
	}

    public void Update(GameTime gameTime, GameScreen callingScreen, InputState input, int cPercent)
    {
        percent = cPercent;

        Update(gameTime, callingScreen, input);
    }

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {

		// The filled bar is cut from the left of loadFull rather than stretched. A 400-pixel
		// texture at 37% gives (400 / 100) * 37 = 148 pixels of source and destination width.
		int width = (int)((loadFull.Width / 100.0f) * percent);

		loadingBarFullSource = new Rectangle(0, 0, width, loadEmpty.Height);
		loadingBarFullDest = new Rectangle(loadingBarDest.X, loadingBarDest.Y, width, loadEmpty.Height);
    }

    public override void Draw(SpriteBatch spriteBatch)
    {

		base.Draw(spriteBatch);

		spriteBatch.Begin();

		// The empty bar is drawn first, then the filled part over it at the same top-left corner.
		spriteBatch.Draw(loadEmpty, loadingBarDest, loadingBarSource, Color.White);
		spriteBatch.Draw(loadFull, loadingBarFullDest, loadingBarFullSource, Color.White);

		spriteBatch.Draw(loadingTexture, new Vector2(493, 420), Color.White);

		spriteBatch.Draw(mainLogo, new Vector2(200, 50), Color.White);


		spriteBatch.End();
    }
}
