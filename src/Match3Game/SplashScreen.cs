/*
 * Shows the splash logo and loads the title song. Update adds up the elapsed game time in t. Once
 * t passes 2000 ms, it changes to the "splashgrey" screen with a 500 ms fade transition.
 */
using Aldanex.Gamestate;
using Microsoft.Xna.Framework;
using Aldanex.Interface.Transitions;
using Aldanex;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Match3Game
{
    class SplashScreen : GameScreen
    {
        Texture2D logo;
        Texture2D greyLogo;
        int t;
        slideShow slides;
        bool startedMusic;

        public SplashScreen(MintGame game)
            : base(game)
        {
        }
        public override void loadContent()
        {
            base.loadContent();
            this.logo = this.content.Load<Texture2D>("Shared/splash");
            this.greyLogo = this.content.Load<Texture2D>("Shared/welbeno");
            // load title music
            Aldanex.Audio.Instance.Manager.loadSong("title", "Aud/Music/title");
        }

        public override void onShow()
        {
            base.onShow();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            // A value of -1 stops the timer from counting.
            if (t != -1)
            {
                // Frames of about 16 ms take roughly 126 frames to pass 2000. Only the
                // milliseconds part of ElapsedGameTime is added, so frames of one second or longer
                // are undercounted.
                t += gameTime.ElapsedGameTime.Milliseconds;

                if (t > 2000)
                {
                    this.changeScreen("splashgrey", new DelayTrans(MintGame.instance.fadeImg, 500));
                }
            }
        }

        public override void draw()
        {
            base.draw();
            this.spriteBatch.Begin();
            // The logo is drawn with its top-left corner at (400, 300).
            this.spriteBatch.Draw(this.logo, new Vector2(400, 300), Color.White);

            this.spriteBatch.End();
        }
    }
}
