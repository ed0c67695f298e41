using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex;
using Aldanex.Input;
using System.Linq;
using Aldanex.GUI;
using Aldanex.Interface.Transitions;

namespace Aldanex.Gamestate
{
	/// <summary>
	/// A game screen type that provides the principal functions
	/// for making a screen: dialog handling, content loading, updating and drawing.
	/// </summary>

	public class GameScreen : IListener, IChangeable
	{
		public MintGame mainGame
		{
			get;
			protected set;
		}

		/// <summary>
		/// Whether loadContent() has already run for this screen.
		/// </summary>
		public bool isLoaded
		{
			get;
			protected set;
		}


		protected Texture2D backDrop;
		protected SpriteBatch spriteBatch;
		protected ContentManager content;
		protected List<GameDialog> activeDialogs;
		protected IInputManagerService input;
		private Rectangle screenRect;
		private bool dialogStackChanged;

		/// <summary>
		/// Constructs the gameScreen
		/// </summary>
		/// <param name="_mainGame">The main game that controls the gameScreen</param>
		public GameScreen(MintGame _mainGame)
		{
			mainGame = _mainGame;
			activeDialogs = new List<GameDialog>();
			// Backdrops are always stretched to this fixed 1280x720 rectangle, whatever the
			// texture size.
			screenRect = new Rectangle(0, 0, MintGame.SCREENW, MintGame.SCREENH);
		}

		/// <summary>
		/// Initiates a change in screen.
		/// </summary>
		public void changeScreen(string newScreen, ITransition trans)
		{
			mainGame.changeScreen(newScreen, trans);
		}

		public bool loading
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the current dialog
		/// </summary>
		public string currentDialog()
		{
			if (activeDialogs.Count == 0)
			{
				return "";
			}

			// The last element of activeDialogs is the top of the stack; an empty stack gives an
			// empty name.
			return mainGame.getDialogName(activeDialogs[activeDialogs.Count - 1]);
		}


		public GameDialog pushDialog(string newDialogName)
		{
			return pushDialog(newDialogName, null);
		}

		public GameDialog pushDialog(string newDialogName, IListener listener)
		{
			GameDialog newDialog = mainGame.getDialog(newDialogName);
			if (newDialog == null)
			{
				throw new System.InvalidOperationException("There is no dialog registered called: " + newDialogName);
			}


			pushDialog(newDialog, listener);

			return newDialog;
		}

		public GameDialog pushDialog(GameDialog newDialog)
		{
			return pushDialog(newDialog, null);
		}

		/// <summary>
		/// Pushes an active dialog onto the screen.
		/// </summary>
		/// <param name="newDialog">The new dialog object to push</param>
		public GameDialog pushDialog(GameDialog newDialog, IListener listener)
		{
			// A dialog instance may sit on the stack only once; pushing it again throws instead of
			// showing it twice.
			if (activeDialogs.Contains(newDialog))
			{
				throw new System.InvalidOperationException("Cannot push same dialog onto stack multiple times");
			}
			else
			{
				activeDialogs.Add(newDialog);
				newDialog.showDialog(listener);

				dialogStackChanged = true;
			}

			return newDialog;
		}


		/// <summary>
		/// Hides and removes the top dialog. Returns null and changes nothing when the stack is
		/// empty.
		/// </summary>
		public GameDialog popDialog()
		{
			GameDialog current = null;
			if (activeDialogs.Count > 0)
			{
				current = activeDialogs[activeDialogs.Count - 1];
				current.hideDialog();
				activeDialogs.Remove(current);

				dialogStackChanged = true;
			}

			return current;
		}

		/// <summary>
		/// Pops and hides every dialog above the named one, leaving it on top. Throws if the name
		/// is not registered or the dialog is not on the stack.
		/// </summary>
		public GameDialog regressToDialog(string dialog)
		{
			GameDialog target = mainGame.getDialog(dialog);

			if (target == null)
			{
				throw new System.InvalidOperationException("Gamedialog does not exist with name: " + dialog);
			}

			bool found = false;
			int origTarg = activeDialogs.Count - 1;
			// Searches from the top down, so the highest copy on the stack is the one found.
			for(; origTarg > -1; origTarg--)
			{
				if (target == activeDialogs[origTarg])
				{
					found = true;
					break;
				}
			}

			if (found)
			{
				while (activeDialogs.Count - 1 > origTarg)
				{
					activeDialogs[activeDialogs.Count - 1].hideDialog();
					activeDialogs.Remove(activeDialogs[activeDialogs.Count - 1]);
				}

				dialogStackChanged = true;
			}
			else
			{
				throw new System.InvalidOperationException("Dialog cannot be found on stack: " + dialog);
			}

			return target;
		}


		/// <summary>
		/// removes all the dialogs
		/// </summary>
		public void clearDialogs()
		{
			// Unlike popDialog, this does not call hideDialog on the removed dialogs.
			activeDialogs.Clear();
			dialogStackChanged = true;
		}

		/// <summary>
		/// Called the first time the game Screen is shown.
		/// It is generally here that init() methods should be implemented. 
		/// </summary>
		public virtual void init()
		{
			input = (IInputManagerService)mainGame.Services.GetService(typeof(IInputManagerService));
		}

		/// <summary>
		/// Called on load of the games content
		/// </summary>
		public virtual void loadContent()
		{
			// Returns early once isLoaded is true, so the sprite batch and content manager are not
			// made again.
			if (isLoaded)
			{
				return;
			}

			spriteBatch = new SpriteBatch(mainGame.GraphicsDevice);
			content = new ContentManager(mainGame.Services);
			content.RootDirectory = "Content";
		}

		/// <summary>
		 /// called when the screen is shown
		/// </summary>
		public virtual void onShow()
		{

		}
		
		/// <summary>
		/// called when the screen is hidden
		/// </summary>
		public virtual void onHide()
		{
		}

		public virtual void onPreShow()
		{
		}
		
		public virtual void onPreHide()
		{
		}

		public virtual void onEnterTrans()
		{
		}

		public virtual void onExitTrans()
		{
		}

		/// <summary>
		/// Sends a message to this screen to be processed.
		/// </summary>
		/// <param name="message"></param>
		public void sendMessage(string message)
		{
			processMessage(message);
		}

		protected virtual void processMessage(string message)
		{

		}

		public virtual void transDraw()
		{
			drawScreen();
		}

		/// <summary>
		/// Only player one's input reaches dialogs, and nothing runs if that player has no input
		/// state. Dialogs update from the top down.
		/// </summary>
		public virtual void update(GameTime gameTime)
		{
			if (input.playerInputs.ContainsKey(LogicalGamerIndex.One))
			{
				for (int i = activeDialogs.Count - 1; i >= 0; i--)
				{
					activeDialogs.ElementAt(i).Update(gameTime, this, input.playerInputs[LogicalGamerIndex.One]);
					// Stops as soon as a dialog pushes or pops, or pauses the game, so dialogs
					// lower down get no input that frame.
					if (dialogStackChanged || mainGame.paused)
					{
						break;
					}
				}
				// Cleared after the loop, so the next frame starts with all dialogs eligible
				// again.
				dialogStackChanged = false;
			}
		}

		public void drawScreen()
		{
			draw();
			drawDialogs();
		}

		/// <summary>
		/// Drawing starts at the topmost dialog whose drawBelow is false. If every dialog has
		/// drawBelow set, all of them are drawn, starting from the bottom.
		/// </summary>
		public void drawDialogs()
		{
			int drawStart = 0;
			for (int i = activeDialogs.Count - 1; i >= 0; i--)
			{
				if (!activeDialogs[i].drawBelow)
				{
					drawStart = i;
					break;
				}
			}

			for (int i = drawStart; i < activeDialogs.Count; i++)
			{
				activeDialogs[i].Draw(spriteBatch);
			}
		}

		public virtual void draw()
		{
			if (backDrop != null)
			{
				spriteBatch.Begin();
				spriteBatch.Draw(backDrop, screenRect, Color.White);
				spriteBatch.End();
			}
		}
	}
}
