/*
 * Splash screen that draws the grey logo and plays "splashsound" in onEnterTrans. After a little
 * over two seconds it changes to "introscreen" through a 500 ms DelayTrans. loadContent also loads
 * the title song under the key "title".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Aldanex.Gamestate;
using Aldanex.Interface.Transitions;

internal class SplashGreyScreen : GameScreen
{

    Texture2D logo;
    Texture2D greyLogo;

    int t = 0;

	slideShow slides;

	bool startedMusic = false;

    public SplashGreyScreen(MintGame game)
        : base(game)
    {
    }

    public override void loadContent()
    {
        base.loadContent();

        logo = content.Load<Texture2D>("Shared/splash");
        greyLogo = content.Load<Texture2D>("Shared/welbeno");

		Aldanex.Audio.Instance.Manager.loadSong("title", "Aud/Music/title");
    }


    public override void onShow()
    {
        base.onShow();
        // Clearing t here also clears the -1 sentinel, so showing the screen again restarts the
        // countdown.
        t = 0;
    }

    public override void onEnterTrans()
    {
        base.onEnterTrans();

		Aldanex.Audio.Instance.Manager.playSound("splashsound", 200);
    }

    /// <summary>
    /// Adds elapsed milliseconds to t and leaves once it passes 2000; t is then set to -1, so
    /// changeScreen is called once.
    /// </summary>
    public override void update(GameTime gameTime)
    {
        base.update(gameTime);

        if (t != -1)
        {
            t += gameTime.ElapsedGameTime.Milliseconds;
            if (t > 2000)
            {
                changeScreen("introscreen", new DelayTrans(MintGame.instance.fadeImg, 500));
                t = -1;
            }
        }
    }

    public override void draw()
    {

        base.draw();

        spriteBatch.Begin();
        // Drawn after base.draw, so it sits above whatever the base screen renders.
        spriteBatch.Draw(greyLogo, new Vector2(0, 260), Color.White);
        spriteBatch.End();
    }



}
