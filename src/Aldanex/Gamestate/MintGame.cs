#region File Description
//-----------------------------------------------------------------------------
// MintGame.cs
//
// Specific game and subclass of Game for use by external library. (MIG)
//-----------------------------------------------------------------------------
#endregion
using Match3Game;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;
using Aldanex.Interface;
using Aldanex.Interface.Transitions;

using M3Game;


namespace Aldanex.Gamestate
{
    public class MintGame : Microsoft.Xna.Framework.Game, IScreenContainer
    {
        // Screen Variables
        public const int SCREENW = 1280;
        public const int SCREENH = 720;

        // Screen Management
        private GameScreen currentScreen;
        private Dictionary<string, GameScreen> screens;

        // Dialog Management
        private Dictionary<string, GameDialog> dialogs; // being transfered down from gamescreen

        // Pre Render Management
        private List<IPrerender> preRenders;

        //Variables
        protected GraphicsDeviceManager graphics;

        //Graphics
        private Texture2D safeZone;
        public Texture2D fadeImg;

        //Drawables
        protected SpriteBatch screenBatch;

        // Safezone Utility
        public bool showSafeZone;
        bool changeSafeZone;

        // Transitions
        ITransition cTransition = null;
        GameScreen newScreen = null;

        //Resources
        public Components.InputManager gameInput { get; protected set; }
        public Components.MintAudioComponent audioComponent { get; protected set; }

        //Effects
        public SpriteFont mainFont { get; protected set; }

        //Game management
        public static MintGame instance { get; protected set; }

        DepthFormat SelectStencilMode()
        {
            // XNA 4.0 has no CheckDepthStencilMatch; its devices all give a 24-bit depth buffer
            // with an 8-bit stencil.
            return DepthFormat.Depth24Stencil8;
        }

        //Game Class
        /// <summary>
        /// Constructor for game. Sets up specific parameters for game subclass.
        /// </summary>
        public MintGame()
        {
            // Setup other variables
            instance = this;

            // Setup Screens
            screens = new Dictionary<string, GameScreen>();
            dialogs = new Dictionary<string, GameDialog>();

            // Setup Prerenders
            preRenders = new List<IPrerender>();

            // Setup Graphics
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredDepthStencilFormat = SelectStencilMode();
            graphics.PreferredBackBufferWidth = SCREENW;
            graphics.PreferredBackBufferHeight = SCREENH;

            // register dialogs that are game wide
            registerDialog("unplugged", new UnpluggedDialog());

            // Force Trial Mode 
#if (WINDOWS)
            // this test system command works on Windows platforms but if left in will not affect 
            // the live application running on your Xbox 360.
            Guide.SimulateTrialMode = false;
#endif

            showSafeZone = false;
            IsFixedTimeStep = false;
          
        }

        /// <summary>
        /// Initialize Game
        /// </summary>
        protected override void Initialize()
        {
            //Setup components
            gameInput = new Components.InputManager(this);
            Components.Add(gameInput);

            GamerServicesComponent GSC = new GamerServicesComponent(this);
            Components.Add(GSC);

            // Pass To base
            base.Initialize();
        }



        /// <summary>
        /// LoadContnet for a MintGame
        /// </summary>
        protected override void LoadContent()
        {
            // Load base
            base.LoadContent();

            //Create SpriteBatch
            screenBatch = new SpriteBatch(GraphicsDevice);

            //Test font
            mainFont = Content.Load<SpriteFont>("Shared/Fonts/MainYellow");

            // safe zone texture for tweaking purposes, loaded always since it can be turned on later
            safeZone = Content.Load<Texture2D>("Shared/safeSize");

            // Image used by many shared transitions
            fadeImg = Content.Load<Texture2D>("Shared/fade");
        }

        /// <summary>
        /// Actions to take when exiting the game
        /// </summary>
        public void doExit()
        {
            //For now, this is just a hard exit. Leave it.
            changeScreen(new GameExit(this), new DelayTrans());
        }

        /// <summary>
        /// Give the game a chance to load its own dialogs
        /// </summary>
        public virtual void loadDialogs()
        {}

        /// <summary>
        /// Load a list of screens at once.
        /// </summary>
        /// <param name="screens"></param>
        public void loadScreenList(IEnumerable<string> screens)
        {
            GameScreen currenScreen;
            foreach (string sc in screens)
            {
                currenScreen = getScreen(sc);
                currenScreen.loadContent();
                currenScreen.init();
            }
        }

        //Game Features
        #region PausedCheck
        public bool paused { get; set; }
        #endregion

        #region FullPreRender
        /// <summary>
        /// Add a prerender to the list, clones are not allowed.
        /// </summary>
        /// <param name="nRender"></param>
        public void addPreRender(IPrerender nRender)
        {
            if (nRender == null) return;
            if (preRenders.Contains(nRender)) return;
            preRenders.Add(nRender);
        }

        /// <summary>
        /// Remove a prerender from the list
        /// </summary>
        /// <param name="nRender"></param>
        public void removePreRender(IPrerender oRender)
        {
            if (oRender == null) return;
            if (!preRenders.Contains(oRender)) return;
            preRenders.Remove(oRender);
        }
        #endregion

        #region DialogManagement

        /// <summary>
        /// current dialog thats on top of the game as far as game screens are concerned
        /// </summary>
        public string currentDialog()
        {
            return currentScreen.currentDialog();
        }

        /// <summary>
        /// This is just a small helper function. Query the child class for the dialog and 
        /// add it to the dialog stack
        /// </summary>
        /// <param name="_dialogName"></param>
        public GameDialog pushDialog(string newDialogName)
        {
            return pushDialog(newDialogName, null);
        }

        public GameDialog pushDialog(string newDialogName, IListener listener)
        {
            GameDialog newDialog = getDialog(newDialogName);
            if (newDialog == null)
            {
                throw new InvalidOperationException("There is no dialog registered called: " + newDialogName);
            }

            pushDialog(newDialog, listener);
            return newDialog;
        }

        /// <summary>
        /// Just here to pass down the stack.
        /// </summary>
        /// <param name="newDialog"></param>
        /// <returns></returns>
        public GameDialog pushDialog(GameDialog newDialog)
        {
            return pushDialog(newDialog, null);
        }

        /// <summary>
        /// Just here to pass down the stack.
        /// </summary>
        /// <param name="newDialog"></param>
        /// <returns></returns>
        public GameDialog pushDialog(GameDialog newDialog, IListener listener)
        {
            return currentScreen.pushDialog(newDialog, listener);
        }

        /// <summary>
        /// Just here to pass down the stack.
        /// </summary>
        /// <returns></returns>
        public GameDialog popDialog()
        {
            return currentScreen.popDialog();
        }

        /// <summary>
        /// Just here to pass down the stack.
        /// </summary>
        /// <param name="dialog"></param>
        public GameDialog regressToDialog(string dialog)
        {
            return currentScreen.regressToDialog(dialog);
        }

        /// <summary>
        /// Just here to pass down the stack.
        /// </summary>
        public void clearDialogs()
        {
            currentScreen.clearDialogs();
        }

        /// <summary>
        /// Register a dialog and add to list of screens, dialogs must have unique names however later additions
        /// will write over earlier names.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="newScreen"></param>
        /// <exception cref="System.InvalidOperationException">Thrown if reference or name null</exception>
        public void registerDialog(string name, GameDialog newDialog)
        {
            if (newDialog == null)
            {
                throw new InvalidOperationException("Cannot add null screen references to container");
            }

            if (name == "")
            {
                throw new InvalidOperationException("Cannot add a nameless screen to container");
            }

            if (screens.ContainsKey(name))
            {
                throw new InvalidOperationException("Cannot overwrite a pre existing screen in container");
            }

            dialogs[name] = newDialog;
        }

        public void unregisterDialog(GameDialog oldDialog)
        {
            string dialogName = "";
            foreach (KeyValuePair<String, GameDialog> mapDialog in dialogs)
            {
                if (mapDialog.Value == oldDialog)
                {
                    dialogName = mapDialog.Key;
                }
            }

            if (dialogName != "")
            {
                dialogs.Remove(dialogName);
            }
        }

        public void unregisterDialog(string name)
        {
            if (dialogs.ContainsKey(name))
            {
                dialogs.Remove(name);
            }
        }

        public string getDialogName(GameDialog cDialog)
        {
            if (!dialogs.ContainsValue(cDialog))
                return "";

            foreach (KeyValuePair<String, GameDialog> mapDialog in dialogs)
            {
                if (mapDialog.Value == cDialog)
                {
                    return mapDialog.Key;
                }
            }

            return "";
        }

        public GameDialog getDialog(string name)
        {
            if (dialogs.ContainsKey(name))
            {
                return dialogs[name];
            }

            return null;
        }

        /// <summary>
        /// Load the content for all the dialogs
        /// </summary>
        public void loadDialogContent()
        {
            foreach (GameDialog dialog in dialogs.Values)
            {
                dialog.LoadContent(Content);
            }
        }
        #endregion

        //Screen Management
        #region ScreenAndTransMangagement

        /// <summary>
        /// Called when the end of a screen transition has been reached.
        /// </summary>
        private void endTransition()
        {
            if (currentScreen != null)
            {
                currentScreen.onHide();
                currentScreen.clearDialogs();
            }
            currentScreen = newScreen;
            currentScreen.onShow();
            newScreen = null;
            cTransition = null;
        }

        /// <summary>
        /// Check for null screens or screen transitions and trigger appropriate methods for current
        /// and new screens
        /// </summary>
        /// <param name="_newScreen"></param>
        /// <param name="transition"></param>
        public void changeScreen(GameScreen _newScreen, ITransition transition)
        {
            if (_newScreen == null)
            {
                throw new InvalidOperationException();
            }

            newScreen = _newScreen;
            cTransition = transition;

            if (currentScreen != null)
            {
                currentScreen.onPreHide();
            }
            newScreen.onPreShow();

            if (cTransition == null)
            {
                if (currentScreen != null)
                {
                    currentScreen.onExitTrans();
                }
                newScreen.onEnterTrans();
                endTransition();
            }
            else
                cTransition.begin(currentScreen, newScreen);
        }

        /// <summary>
        /// Allow a string reference to a screen to be passed for convenience
        /// </summary>
        /// <param name="newScreen"></param>
        /// <param name="transition"></param>
        public void changeScreen(String newScreen, ITransition transition)
        {
            if (!screens.ContainsKey(newScreen))
            {
                throw new InvalidOperationException("Cannot change to a screen that does not exist");
            }

            changeScreen(screens[newScreen], transition);
        }

        /// <summary>
        /// Testing function to pull a screen from a list
        /// </summary>
        public GameScreen getScreen(string screenName)
        {
            if (!screens.ContainsKey(screenName))
            {
                throw new InvalidOperationException("Cannot change to a screen that does not exist");
            }

            return screens[screenName];
        }

        /// <summary>
        /// Add a new screen to the container. Names are used as keys, so clones are allowed
        /// However attempting to write over pre existing names is not.
        /// </summary>
        /// <param name="newScreen"></param>
        /// <param name="screenName"></param>
        /// <exception cref="System.InvalidOperationException">Thrown if reference or name null</exception>
        public GameScreen addScreen(GameScreen newScreen, string screenName)
        {
            if (newScreen == null)
            {
                throw new InvalidOperationException("Cannot add null screen references to container");
            }

            if (screenName == "")
            {
                throw new InvalidOperationException("Cannot add a nameless screen to container");
            }

            if (screens.ContainsKey(screenName))
            {
                throw new InvalidOperationException("Cannot overwrite a pre existing screen in container");
            }

            screens[screenName] = newScreen;
            return newScreen;
        }

        /// <summary>
        /// Remove a screen based on a reference
        /// </summary>
        /// <param name="oldScreen"></param>
        /// <exception cref="System.InvalidOperationException">Thrown if value not contained in container</exception>
        public void removeScreen(GameScreen oldScreen)
        {
            if (!screens.ContainsValue(oldScreen))
            {
                throw new InvalidOperationException("Cannot remove a screen from the container that is not there");
            }

            foreach (KeyValuePair<String, GameScreen> mapScreen in screens)
            {
                if (mapScreen.Value == oldScreen)
                {
                    screens.Remove(mapScreen.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Remove a screen based on a string name
        /// </summary>
        /// <param name="oldScreen"></param>
        /// <exception cref="System.InvalidOperationException">Thrown if value not contained in container</exception>
        public void removeScreen(string oldScreen)
        {
            if (!screens.ContainsKey(oldScreen))
            {
                throw new InvalidOperationException("Cannot remove a screen from the container that is not there");
            }

            screens.Remove(oldScreen);
        }
        #endregion

        /// <summary>
        /// Update game state
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Update(GameTime gameTime)
        {
            // Make sure other handlers dont miss updates           
            base.Update(gameTime);           

            paused = false;

            // if the xbox indicators are on, our game is not our focus. Don't have to worry about the viewport
            // changing sicne wp7 is always full screen
            if (Guide.IsVisible || !IsActive)
            {
                paused = true;
                return;
            }

            // unplugged check
            if (gameInput.playerInputs.ContainsKey(Input.LogicalGamerIndex.One) && !gameInput.playerInputs[Input.LogicalGamerIndex.One].isConnected &&
                currentScreen.currentDialog() != "unplugged")
            {
                currentScreen.pushDialog("unplugged");
            }

            // Turn on and off the gameSafeMarker
            if (gameInput.waitForButtonPress(Buttons.LeftTrigger))
            {
                if (changeSafeZone == false)
                {
                    showSafeZone = !showSafeZone;
                    changeSafeZone = true;
                }
            }
            else
            {
                changeSafeZone = false;
            }            

            if (cTransition == null)
            {
                if (currentScreen != null)
                {
                    currentScreen.update(gameTime);
                    return;
                }
            }
            else
            {
                cTransition.update(gameTime);
                if (cTransition.finished())
                {
                    endTransition();
                }
            }
        }

        /// <summary>
        /// Run all registered prerenders before the game draws itself.
        /// </summary>
        private void doPreRenders()
        {
            foreach (IPrerender rendr in preRenders)
            {
                rendr.render();
            }
        }

        protected override void Draw(GameTime gameTime)
        {
           
            doPreRenders();
            GraphicsDevice.Clear(Color.Black);

            if (cTransition == null)
            {
                if (currentScreen != null)
                {
                    currentScreen.drawScreen();
                }
            }
            else
            {
                cTransition.draw(this.screenBatch);
            }

            if (showSafeZone && safeZone != null)
            {
                screenBatch.Begin();
                screenBatch.Draw(safeZone, new Rectangle(0, 0, SCREENW, SCREENH), Color.White);
                screenBatch.End();
            }
            base.Draw(gameTime);
            

        }
    }
}
