/*
 * Shows a full-screen credits page as a dialog that closes when A or B is pressed. LoadContent
 * must run before Draw, because Draw uses the five assets it loads. Update pops the dialog from
 * the calling screen and sets the main game to paused on every call.
 */
using Aldanex.Gamestate;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Aldanex.Input;
using Microsoft.Xna.Framework.Input;
using Aldanex;

class CreditsDialog : GameDialog //this creates a pop-up dialog frame
{
    // content pointer
    SpriteFont hudFont;
    Texture2D backGround;
    Texture2D dialog;
    Texture2D topstring;
    Texture2D okButton;

    public CreditsDialog()
        : base()
    { 
        position = new Vector2(460f,130f); 
        size = new Vector2(350f, 450f);
    }

    /// <summary>
    /// load menu content
    /// </summary>
    public override void LoadContent(ContentManager content)
    {
        hudFont = content.Load<SpriteFont>("Shared/Fonts/largeFont");
        backGround = content.Load<Texture2D>("Match3/Backs/pressie");
        dialog = content.Load<Texture2D>("Match3/Backs/tagcredits");
        topstring = content.Load<Texture2D>("Match3/Backs/topString");
        okButton = content.Load<Texture2D>("Shared/Buttons/okMO");

    }

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        //get user input
        base.Update(gameTime, callingScreen, input);

        // Both buttons do the same thing: play the click sound and ask the screen that runs this
        // dialog to pop it.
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

        // pause game
        callingScreen.mainGame.paused = true;
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Begin();
        // The background is stretched over the whole screen size taken from MintGame. The other
        // images are drawn at fixed screen coordinates, not relative to the position set in the
        // constructor.
        spriteBatch.Draw(backGround, new Rectangle(0, 0, MintGame.SCREENW, MintGame.SCREENH), null, Color.White);
        spriteBatch.Draw(dialog, new Vector2(140f, 0f), Color.White);
        spriteBatch.Draw(topstring, new Vector2(320f, 0f), Color.White);
        spriteBatch.Draw(okButton, new Vector2(335f, 550f), Color.White);
        spriteBatch.End();
    }
}
