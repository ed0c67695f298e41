/*
 * A full-screen dialog that asks the player to reconnect their controller. It keeps the game
 * paused on every frame, shows the controller number for logical player One, and closes when Start
 * is pressed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex.Gamestate;

namespace Match3Game
{
    class UnpluggedDialog : GameDialog
    {
        SpriteFont hudFont;
        Texture2D backGround;
        float colAngle;

        int controllerNo;

        Rectangle fadeRect;
        Texture2D fadeGfk;
        public UnpluggedDialog():base()
        {
            this.position = new Vector2(0f,0f);
            this.size = new Vector2(MintGame.SCREENW, MintGame.SCREENH);       
        }
        public override void LoadContent(ContentManager content)
        {
            this.fadeGfk = content.Load<Texture2D>("Match3\\Tiles\\Underlays\\cellpane");
            // A strip the full width of the screen, 80 pixels high, starting at y = 320. It is
            // drawn behind the message.
            this.fadeRect = new Rectangle(0, 320,MintGame.SCREENW, 80);
            hudFont = content.Load<SpriteFont>("Shared/Fonts/MainYellow");
        }
        public override void Update(GameTime gameTime, GameScreen callingScreen, Aldanex.Input.InputState input)
        {
            base.Update(gameTime, callingScreen, input);

            callingScreen.mainGame.paused = true;
            // PlayerIndex counts from zero, so adding 1 gives the number shown to the player:
            // PlayerIndex.One becomes 1.
            controllerNo = 1 + (int)Aldanex.Input.LogicalGamer.GetPlayerIndex(Aldanex.Input.LogicalGamerIndex.One);
            if (input.buttonHit(Buttons.Start))
            {
                    callingScreen.popDialog();

            }

            // Moves forward by about pi radians each second. A 500 ms frame adds about 1.57.
            this.colAngle += 3.141f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {

            float colMix = (1f + (float)Math.Sin(this.colAngle)) / 4f;

            // fake text bg
            spriteBatch.Begin();
            spriteBatch.Draw(this.fadeGfk, this.fadeRect, Color.White);
            textUtil.drawTextCentered(spriteBatch, hudFont, "Please reconnect Controller " + this.controllerNo.ToString() +
                " and press start", new Vector2(MintGame.SCREENW / 2.0f, MintGame.SCREENH / 2.0f), true, true);
            spriteBatch.End();
        }

    }

}
