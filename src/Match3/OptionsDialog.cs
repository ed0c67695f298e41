/*
 * A full-screen options dialog with Sound and Music sliders and an Exit item. On show, the sliders
 * are set from the audio manager's volumes divided by 10. Each update writes the slider positions
 * times 10 back to the audio manager, so changes are heard at once. On hide, the same values are
 * copied into playerInfo and written to file if storage is selected. Exit or Start closes the
 * dialog, and the game stays paused while it is open.
 */
using M3Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.GUI;
using Aldanex.Gamestate;
using Aldanex.Interface.Transitions;
using Aldanex;
using Aldanex.Input;


namespace Match3
{
    /// <summary>
    /// Options dialog, lets the user set the sound and music volume
    /// </summary>
    class OptionsDialog : GameDialog
    {
        /// <summary>
        /// Large font
        /// </summary>
        SpriteFont hudFont;

        /// <summary>
        /// Overall background for the menu screen
        /// </summary>
        Texture2D backGround;

        /// <summary>
        /// Sprite for all buttons
        /// </summary>
        Texture2D button;


        /// <summary>
        /// Menu used to allow the user to select their next action
        /// </summary>
        Menu tMenu;

        GameDialog yesNo;
       
        /// <summary>
        /// Rectangle which the menu will be contained in
        /// </summary>
        Rectangle menRect;

        /// <summary>
        /// Dialog sprite
        /// </summary>
        Texture2D dialog;
        Texture2D topstring;
  

        /// <summary>
        /// Covers the whole screen, SCREENW by SCREENH.
        /// </summary>
        public OptionsDialog()
        {
            position = new Vector2(0, 0);
            size = new Vector2(MintGame.SCREENW, MintGame.SCREENH);

        }

        /// <summary>
        /// tMenu is created in LoadContent, so LoadContent must run before the dialog is first
        /// shown. For example, musicVolume 70 puts the Music slider at 7, and slider 7 writes 70
        /// back.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            tMenu.onShow();
            yesNo = null;

            ((sliderMenuItem)tMenu.getItem("Music")).setPos(Aldanex.Audio.Instance.Manager.musicVolume / 10);
            ((sliderMenuItem)tMenu.getItem("Sound")).setPos(Aldanex.Audio.Instance.Manager.soundVolume / 10);

        }

        protected override void onHide()
        {
            base.onHide();
            // Sound goes to playerInfo.sound and Music goes to playerInfo.volume. The file is
            // written only when the storage state is selectedStorage.
            Game1.instance.playerInfo.sound = ((sliderMenuItem)tMenu.getItem("Sound")).sliderPos*10;
            Game1.instance.playerInfo.volume = ((sliderMenuItem)tMenu.getItem("Music")).sliderPos*10;
            if (Game1.instance.storageState == Game1.storageDeviceState.selectedStorage)
                Game1.instance.playerInfo.pushToFile();
        }


        public override void LoadContent(ContentManager content)
        {
            hudFont = content.Load<SpriteFont>("Shared/Fonts/largeFont");

            backGround = content.Load<Texture2D>("Match3/Backs/pressie");

            dialog = content.Load<Texture2D>("Match3/Backs/tagoptions");
            topstring = content.Load<Texture2D>("Match3/Backs/topString");


            // The item names added here are the keys that getItem and getActivated compare against
            // in onShow, onHide and Update, so renaming an item means changing those strings too.
            tMenu = new Menu("menuSelect", "menuClick");
            tMenu.vOffset = 170;
            tMenu.addMenuItem("Sound", sliderMenuItem.create("Shared\\GUI\\Slider\\slider", content,""));
            tMenu.addMenuItem("Music", sliderMenuItem.create("Shared\\GUI\\Slider\\slider", content,""));
            tMenu.addMenuItem("Exit", imageMenuItem.create("Shared\\Buttons\\ExitOptions", content));
            // The menu is laid out inside this rectangle when Draw calls tMenu.draw.
            menRect = new Rectangle(220, 170, 300, 300);
        }


		public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
		{
            base.Update(gameTime, callingScreen, input);
            tMenu.update(gameTime, input);

        
            if(tMenu.getActivated(false)=="Start")
            {
                callingScreen.popDialog();
            }

            if (tMenu.getActivated(false) == "Exit")
            {
                callingScreen.popDialog();
            }
            // Start closes the dialog from anywhere in the menu and plays the click sound itself.
            if (input.buttonHit(Buttons.Start))
            {
                Aldanex.Audio.Instance.Manager.playSound("menuClick",100);
                callingScreen.popDialog();
            }
            // Written on every update, so the volume follows the slider even before the dialog is
            // closed.
            Aldanex.Audio.Instance.Manager.soundVolume = ((sliderMenuItem)tMenu.getItem("Sound")).sliderPos*10;
            Aldanex.Audio.Instance.Manager.musicVolume = ((sliderMenuItem)tMenu.getItem("Music")).sliderPos*10;
            callingScreen.mainGame.paused = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.Begin();
            spriteBatch.Draw(backGround, new Rectangle(0, 0, MintGame.SCREENW, MintGame.SCREENH), Color.White);
            spriteBatch.Draw(dialog, new Vector2(140, 0), Color.White);
            spriteBatch.Draw(topstring, new Vector2(320, 0), Color.White);

            // The menu is drawn after the background, dialog and top sprite, so it appears on top
            // of them.
            tMenu.draw(spriteBatch, menRect, true, true);


			spriteBatch.End();
		}




    }
}
