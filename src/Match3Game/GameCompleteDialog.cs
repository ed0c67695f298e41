/*
 * Shows a full-screen end-of-game dialog. It plays a sound when it opens, keeps the game paused
 * while it is up, and closes when A is pressed. When it closes it sends "donegame" to its
 * listener.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex.Gamestate;
using Aldanex.GUI;
using Aldanex.Audio;

namespace Match3Game
{
    class GameCompleteDialog : GameDialog
    {
        SpriteFont bigFont;
        SpriteFont hudFont;
        Texture2D santa;
        Texture2D dialog;
        Texture2D backDrop;
        Texture2D okButton;

        /// <summary>
        /// Covers the whole screen, from the origin at SCREENW by SCREENH.
        /// </summary>
        public GameCompleteDialog():base()
        {
            this.position = new Vector2(0f,0f);
            this.size = new Vector2(MintGame.SCREENW, MintGame.SCREENH);       
        }
        public override void LoadContent(ContentManager content)
        {
            bigFont = content.Load<SpriteFont>("Shared/Fonts/bigFont");
            hudFont = content.Load<SpriteFont>("Shared/Fonts/mainYellow");
            backDrop = content.Load<Texture2D>("Match3/Backs/title");
            santa = content.Load<Texture2D>("Match3/Backs/santa");
            this.okButton = content.Load<Texture2D>("Shared\\Buttons\\okMO");

        }

        protected override void onShow()
        {
            base.onShow();
            // The second argument is passed the same way as in the other playSound calls in this
            // code.
            Aldanex.Audio.Instance.Manager.playSound("hohoho", 200);
        }

        public override void Update(GameTime gameTime, GameScreen callingScreen, Aldanex.Input.InputState input)
        {
            base.Update(gameTime, callingScreen, input);
            if (input.buttonHit(Buttons.A))
            {
                Aldanex.Audio.Instance.Manager.playSound("menuClick", 100);
                // The listener is read into a local before popDialog, so "donegame" goes to the
                // listener this dialog had when A was pressed.
                IListener call = this.listener;
                callingScreen.popDialog();
                if(call != null)
                {
                    call.sendMessage("donegame");
                }
            }
            // Runs on every frame, even the one that closes the dialog, so the game stays paused
            // the whole time this dialog is updated.
            callingScreen.mainGame.paused = true;
            
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            


            spriteBatch.Begin();
            // The backdrop is stretched over the full screen, whatever its own size.
            spriteBatch.Draw(this.backDrop, new Rectangle(0,0,MintGame.SCREENW,MintGame.SCREENH), null, Color.White);
            spriteBatch.Draw(this.santa, new Vector2(480, 260), Color.White);
            
            // The OK button is only a picture. Pressing the A button is what closes the dialog.
            spriteBatch.Draw(this.okButton, new Vector2(615, 570), Color.White);


            textUtil.drawTextCentered(spriteBatch, bigFont, "The End", new Vector2(640, 75), true, false);
            textUtil.drawTextCentered(spriteBatch, hudFont, "Thank you for playing.", new Vector2(640,155), true, false);


            spriteBatch.End();
        }

    }
}
