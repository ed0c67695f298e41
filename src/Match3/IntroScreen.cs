/*
 * Plays a nine-slide intro slideshow, then moves to the "loadscreen" screen. onEnterTrans resets
 * the music flag, loads the slides and starts the sequence. update advances the slides and starts
 * the title music when the slideshow reports slide 1. It leaves the intro early on a button press,
 * or when the sequence stops playing. onHide disposes the slide textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using Aldanex;
using Aldanex.Gamestate;

using M3Game;

namespace Match3
{
    class IntroScreen : GameScreen
    {
        slideShow slides;


        /// <summary>
        /// Makes playMusic run only once per visit, even though currentSlide() keeps returning 1
        /// for many updates; onEnterTrans sets it back to false.
        /// </summary>
        bool startedMusic = false;

        public IntroScreen(MintGame game)
            : base(game)
        {
        }

        public override void onEnterTrans()
        {
            base.onEnterTrans();
            startedMusic = false;
            loadContent();
            init();
            // loadContent has already started this sequence while building the slides, so this
            // call starts it again from the first name.
            slides.playSequence(new string[] { "1","2","3","4","5","6","7","8","9" });
			Aldanex.Audio.Instance.Manager.playSound("tick");
        }

        public override void loadContent()
        {
            base.loadContent();

            // A new slideShow is built on every load, and each slide is keyed by the string that
            // playSequence later uses to order it.
            slides = new slideShow();
            slides.addSlide("1", 2500, 1000, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro1"));
            slides.addSlide("2", 1500, 1500, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro2"));
            slides.addSlide("3", 3000, 3500, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro3"));
            slides.addSlide("4", 1500, 800, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro4"));
            slides.addSlide("5", 300, 800, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro5"));
            slides.addSlide("6", 300, 800, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro6"));
            slides.addSlide("7", 300, 800, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro7"));
            slides.addSlide("8", 1000, 1500, content.Load<Texture2D>("Match3\\Seq\\Intro\\Intro8"));
            slides.addSlide("9", 1000, 800, content.Load<Texture2D>("Match3\\Backs\\loadingscreen"));
            slides.playSequence(new string[] { "1","2","3","4","5","6","7","8", "9" });

        }

        public override void onHide()
        {
            base.onHide();
            slides.DisposeContent();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            slides.update(gameTime);

            // A button press skips the rest of the intro. Sounds are cleared first so the intro's
            // sounds do not carry over into the next screen.
            if (input.waitForButtonPress())
            {
                Aldanex.Audio.Instance.Manager.clearSounds();
                changeScreen("loadscreen",null);
            }

            // The second condition makes sure the title music starts only once, at the moment the
            // slideshow first reports slide 1.
            if (slides.currentSlide() == 1 && !startedMusic)
            {
                Aldanex.Audio.Instance.Manager.playMusic("title", 500);
                startedMusic = true;
            }
            // While the sequence is still playing, the update stops here. Once it has stopped,
            // every later update asks to change to the load screen.
            if (slides.isPlaying())
                return;

            changeScreen("loadscreen",null);
        }


        public override void draw()
        {
            base.draw();
            // The current slide is stretched over the whole screen, SCREENW by SCREENH.
            slides.draw(spriteBatch, new Rectangle(0,0,MintGame.SCREENW,MintGame.SCREENH));

        }
    }
}
