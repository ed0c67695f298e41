using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;

using Aldanex.Gamestate;
using Aldanex.Input;
using Aldanex.Components;
using Aldanex.Interface.Transitions;

namespace M3Game
{
    using Match3Game;
    using Match3;

    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : MintGame
    {
        //storage device handling
        public enum storageDeviceState
        {
            /// <summary>
            /// nothing means no storage choice yet; selectedNothing is also set when the signed-in
            /// player signs out and the save device is dropped.
            /// </summary>
            nothing,
            selectedStorage,
            selectedNothing
        }

        //Sprite rendering
        SpriteBatch spriteBatch;

        //Screens
        TitleScreen titleScreen;
        hbMapScreen mapScreen;
        Match3 m3Game;
        StartScreen startScreen;
        SplashScreen splashScreen;

        SplashGreyScreen splashGreyScreen;
        LoadingScreen loadScreen;
        IntroScreen introScreen;

        MintParticleComponent particles;

        //Player information
        public playerData playerInfo;

        //Level Information
        public levelsInfo gameLevels;

        // Combines save files from MintGame and game
        public saveInfoCombiner infoCombiner;

        //save managment
        public PlayerSaveDevice playerSave;
        public storageDeviceState storageState;

        /// <summary>
        /// Pointer to instance which should be unique.
        /// </summary>
        public static Game1 instance;

        /// <summary>
        /// Constructor for game and call to forward to MintGame.
        /// </summary>
        public Game1()
        {
            // Hides MintGame.instance with a typed pointer; both end up pointing at this object.
            instance = this;
            //Setup any objects in constructor only
            playerInfo = new playerData();
        }

        /// <summary>
        /// Initialize all resources necessary and do any other base work.
        /// </summary>
        protected override void Initialize()
        {
            // Must be set before any Content.Load call, including the screens' loadContent.
            Content.RootDirectory = "Content";
            // setup components
            audioComponent = new MintAudioComponent(this);
            Components.Add(audioComponent);

            particles = new MintParticleComponent(this);
            Components.Add(particles);

            //Create objects here, to allow specific overrides.
            gameLevels = new levelsInfo();
            infoCombiner = new saveInfoCombiner();

            // Screens are built here, after components exist, so subclasses can swap in their own
            // versions before registering them.
            m3Game = new Match3(this);
            mapScreen = new hbMapScreen(this);
            titleScreen = new TitleScreen(this);
            startScreen = new StartScreen(this);
            splashScreen = new SplashScreen(this);
            loadScreen = new LoadingScreen(this);
            introScreen = new IntroScreen(this);
            splashGreyScreen = new SplashGreyScreen(this);

            //register screens
            addScreen(m3Game, "m3game");
            addScreen(mapScreen, "mapscreen");
            addScreen(titleScreen, "titlescreen");
            addScreen(startScreen, "startscreen");
            addScreen(splashScreen, "splashscreen");
            addScreen(splashGreyScreen, "splashgrey");
            addScreen(loadScreen, "loadscreen");
            addScreen(introScreen, "introscreen");

            // register dialogs
            registerDialog("mainMenu", new MainDialog());
            registerDialog("options", new OptionsDialog());
            registerDialog("help", new HelpDialog());
            registerDialog("pause", new PauseDialog());
            registerDialog("levelComplete", new LevelCompleteDialog());
            registerDialog("nag", new NagDialog());
            registerDialog("gamecomplete", new GameCompleteDialog());
            registerDialog("ingame", new InGameDialog());
            registerDialog("credits", new CreditsDialog());

            // Event Handler when a user signs out
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);

            // Pass to base
            base.Initialize();
        }

        /// <summary>
        /// Event on a user signing out. Make sure save device is no longer unused, and warn user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            //Only called if we have a connected user.
            if (Aldanex.Input.LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One) != e.Gamer.PlayerIndex)
                return;

            // Without a registered save device there is nothing to release and no warning is
            // shown.
            if (Components.Contains(playerSave))
            {
                Components.Remove(playerSave);
                // The container is released and the reference cleared so no further saves go to
                // the old profile's device.
                playerSave.DisposeContainer();
                playerSave = null;
                storageState = storageDeviceState.selectedNothing;
                pushDialog(new OkDialog("Progress will no longer be saved!"));
            }
        }

        protected override void LoadContent()
        {
            // Call base methods
            base.LoadContent();

            //setup sprite rendering
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //load splash with sync load            
            splashScreen.loadContent();
            splashScreen.init();

            //load  greyscreen
            splashGreyScreen.loadContent();
            splashGreyScreen.init();
        }

        /// <summary>
        /// Load the dialogs both statics and any others in list of Gamedialogs.
        /// </summary>
        public override void loadDialogs()
        {
            baseHintDialog.LoadStaticContent(Content);
            OkDialog.LoadStaticContent(Content);
            YesNoDialog.LoadStaticContent(Content);

            gameLevels.loadContent(Content);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Immediately start the splash screen process!
        /// </summary>
        protected override void BeginRun()
        {
            base.BeginRun();            
            // BeginRun runs after LoadContent, so the splash content is loaded before the first
            // screen change.
            changeScreen(splashScreen, new DelayTrans());
        }

        /// <summary>
        /// Update the game logic
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Update(GameTime gameTime)
        {
            //Always allow the mintgame to update, it will take care of some of our inner workings.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Blank sky
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // Pass to base game
            base.Draw(gameTime);
        }
    }
}
