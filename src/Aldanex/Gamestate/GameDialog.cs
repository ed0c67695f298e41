/*
 * Base for dialogs shown over a game screen. Subclasses override the content, update, draw and
 * show/hide hooks, while this class keeps the on-screen rectangle and converts between
 * dialog-relative and screen coordinates. showDialog stores the listener and marks the dialog
 * active, and hideDialog undoes both. Setting position, size or screenCenter recomputes menuRect
 * at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Input;

namespace Aldanex.Gamestate
{
    /// <summary>
    /// GameDialog is gamescreen containing subscreens.
    /// Still just a screen, but instead of having independent logic, it
    /// has exact logic as its parents, but its own rules.
    /// </summary>
    public class GameDialog : IListener
    {
        private Rectangle _menuRect;
        private Vector2 _position;
        private Vector2 _size;
        private bool _screenCenter;

        /// <summary>
        /// Set by showDialog and cleared by hideDialog, so it is null while the dialog is hidden.
        /// </summary>
        protected IListener listener;
        public bool drawBelow { get; protected set; }

        protected bool screenCenter
        {
            get { return _screenCenter; }
            set { _screenCenter = value; calcMenuRect(); }
        }

        protected Rectangle menuRect
        {
            get { return _menuRect; }
            private set { _menuRect = value; }
        }

        protected Vector2 position
        {
            get { return _position; }
            set { _position = value; calcMenuRect(); }
        }

        protected Vector2 size
        {
            get { return _size; }
            set { _size = value; calcMenuRect(); }
        }

        public bool active { get; protected set; }

        public string result { get; protected set; }

        /// <summary>
        /// Entry point for other code; subclasses handle the message in processMessage, which
        /// ignores it by default.
        /// </summary>
        public void sendMessage(string message)
        {
            processMessage(message);
        }

        protected virtual void processMessage(string message)
        {
        }

        /// <summary>
        /// With screenCenter set, position.X is ignored and the rectangle is centred across the
        /// screen width. Example: with a screen width of 800 and a size of 300 by 200 at position
        /// (50, 100), the rectangle is (250, 100, 300, 200); without screenCenter it is (50, 100,
        /// 300, 200). Fractions are truncated.
        /// </summary>
        private void calcMenuRect()
        {
            if (screenCenter)
            {
                menuRect = new Rectangle(MintGame.SCREENW / 2 - (int)(size.X / 2f), (int)position.Y, (int)size.X, (int)size.Y);
            }
            else
            {
                menuRect = new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y);
            }
        }

        //============================================
        // Content Methods
        //============================================
        public virtual void LoadContent(ContentManager content)
        {
        }

        public GameDialog()
        {
            drawBelow = true;
        }

        /// <summary>
        /// onShow runs before result is reset and active is set, so it still sees the previous
        /// result and an inactive dialog.
        /// </summary>
        public void showDialog(IListener _listener)
        {
            listener = _listener;
            onShow();
            result = "";
            active = true;
        }

        protected virtual void onShow()
        {
        }

        /// <summary>
        /// onHide runs after active is cleared but before listener is dropped, so it can still
        /// notify the listener.
        /// </summary>
        public void hideDialog()
        {
            active = false;
            onHide();
            listener = null;
        }

        protected virtual void onHide()
        {
        }


        public virtual void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
        {
            
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Adds the menuRect origin. Example: with origin (250, 100), (10, 20) maps to (260, 120),
        /// and fromScreenCoord subtracts the origin back.
        /// </summary>
        public Vector2 toScreenCoord(Vector2 relCoord)
        {
            return new Vector2(relCoord.X + menuRect.X, relCoord.Y + menuRect.Y);
        }

        public Vector2 toScreenCoord(int relX, int relY)
        {
            return new Vector2((float)(relX + menuRect.X), (float)(relY + menuRect.Y));
        }

        public Vector2 fromScreenCoord(Vector2 screenCoord)
        {
            return new Vector2(screenCoord.X - menuRect.X, screenCoord.Y - menuRect.Y);
        }

        public Vector2 fromScreenCoord(int screenX, int screenY)
        {
            return new Vector2((float)(screenX - menuRect.X), (float)(screenY - menuRect.Y));
        }

        /// <summary>
        /// Centres the string horizontally on coords.X and puts its bottom edge at coords.Y.
        /// Example: text measuring 40 by 16 at (100, 50) is drawn from (80, 34).
        /// </summary>
        protected Vector2 centCoords(SpriteFont font, string str, Vector2 coords)
        {
            Vector2 fontSize = font.MeasureString(str);

            return new Vector2(coords.X - (fontSize.X / 2), coords.Y - fontSize.Y);
        }
    }
}
