using
System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex.GUI.Modifiers;
using Aldanex.Gamestate;
using Aldanex.Audio;
using System.IO;
namespace Aldanex.GUI
{
    /// <summary>
    /// A slider based menu item.
    /// Uses Left Back Right Slider graphics to create a slider
    /// or Left Back Right with selected for the background of the slider
    /// to create variants that change depending on selected state
    /// </summary>
    public class sliderMenuItem : IMenuItem
    {
        SpriteFont font;
        string sliderText;

        Texture2D backTex;
        Texture2D leftTex;
        Texture2D rightTex;
        Texture2D sliderTex;
        Texture2D sliderSelTex;
        Vector2 backOff;
        Vector2 rightOff;
        Vector2 sliderOff;

        /// <summary>
        /// if selected and change is called
        /// </summary>
        public bool clicked;

        bool amSelected;
        /// <summary>
        /// the position of the slider
        /// </summary>
        public int sliderPos { get; protected set; }

        /// <summary>
        /// sets the slider position in the array
        /// </summary>
        /// <param name="position">the position you want the values clamped to 0 - < 11</param>
        public void setPos(int position)
        {
            // Wraps rather than clamps, so 11 becomes 0 and negative input stays negative.
            this.sliderPos = position % 11;
        }

        /// <summary>
        /// Whether the text is drawn
        /// </summary>
        public bool visible {get;set;}

        /// <summary>
        /// The menu items height
        /// </summary>
        public int Height { get { return rightTex.Height + 70; } }
        /// <summary>
        /// The menu items width
        /// </summary>
        public int Width { get; protected set; }

        IGUIModifier pulse;

        Vector2 _position;
        /// <summary>
        /// Position of the item in the menu
        /// </summary>
        public Vector2 position { get { return this._position; }
            set
            {
                this._position = value;
                // Offsets depend on the textures, so the constructor must have set them before
                // position is assigned.
                this.backOff = new Vector2((float)this.leftTex.Width, 0);
                this.rightOff = new Vector2((float)(this.leftTex.Width + this.backTex.Width), 0);
            }
        }

        /// <summary>
        /// For menu packaging
        /// </summary>
        /// <returns>A copy of this object</returns>
        public sliderMenuItem copy()
        {
            // The clone is shallow, so copies share textures and the pulse modifier.
            return (sliderMenuItem)this.MemberwiseClone();
        }

        protected sliderMenuItem(
            Texture2D _back, Texture2D _left, Texture2D _right, Texture2D _slider, Texture2D _sliderSel, string _text)
            : base()
        {
            this.pulse = new SinModifier(2, 0.2f);
            this.backTex = _back;
            this.leftTex = _left;
            this.rightTex = _right;
            this.sliderTex = _slider;
            // If there is no selected graphic, the plain slider graphic is used for both states.
            this.sliderSelTex = _sliderSel != null ? _sliderSel : _slider;
            
            this.backOff = new Vector2((float)this.leftTex.Width, 0);
            this.rightOff = new Vector2((float)(this.leftTex.Width + this.backTex.Width), 0);
            this.sliderOff = this.backOff;

            this.font = MintGame.instance.mainFont;
            this.sliderText = _text;
            // Width covers the left, back and right graphics, the text width and 20 pixels of
            // padding.
            this.Width = (int)(this.rightOff.X + this.rightTex.Width + this.font.MeasureString(this.sliderText).X) + 20;
            this.visible = true;
        }

        /// <summary>
        /// Creates an image menu item
        /// </summary>
        /// <param name="fileName">The main filename the system tries to append _left _right etc to create the button</param>
        /// <param name="content">Content Manager for loading</param>
        /// <param name="text">Text that will be drawn within the slider</param>
        /// <returns></returns>
        public static sliderMenuItem create(
            string fileName, ContentManager content, string text)
        {
            Texture2D _back = content.Load<Texture2D>(fileName + "_back");
            Texture2D _left = content.Load<Texture2D>(fileName + "_left");
            Texture2D _right = content.Load<Texture2D>(fileName + "_right");

            Texture2D _slider = content.Load<Texture2D>(fileName + "_slider");
            Texture2D _sliderSel = null;
            // The optional selected graphic is found by checking for its compiled file under the
            // content root, with forward slashes, which every platform reads.
            if (File.Exists(Path.Combine(content.RootDirectory, fileName.Replace('\\', '/')) + "_sel.xnb"))
            {
                _sliderSel = content.Load<Texture2D>(fileName + "_sel");
            }
            
            sliderMenuItem result = new sliderMenuItem(_back, _left, _right, _slider, _sliderSel, text);
            return result;
        }

        /// <summary>
        /// resets stuff
        /// </summary>
        public void reset()
        {
            this.pulse.reset();
            this.visible = true;
        }

        /// <summary>
        /// sets menu item to hidden or not
        /// </summary>
        /// <param name="_visible">bool for visible or not</param>
        public void SetVisible(bool _visible)
        {
            this.visible = _visible;
        }

        /// <summary>
        /// Menu update, checks for if sel etc and checks timers etc
        /// </summary>
        /// <param name="gameTime">Game time for elapsed checks</param>
        /// <param name="selected">Checks if this menu item is selected as this</param>
        /// <param name="action">checks for the direction of the action left/right</param>
        public void update(GameTime gameTime, bool selected, MenuAction action)
        {
            this.amSelected = selected;

            if (action == MenuAction.left)
            {
                // Left and right steps are kept within 0..10, and the click plays only when the
                // position actually moves.
                int newPos = (int)MathHelper.Clamp(this.sliderPos - 1, 0, 10);

                if (newPos != this.sliderPos)
                {
                    Audio.Instance.Manager.playSound("menuSelect", 100);
                }
                
                this.sliderPos = newPos;
            }
            if(action == MenuAction.right)
            {
                int newPos = (int)MathHelper.Clamp(this.sliderPos + 1, 0, 10);
                if (newPos != this.sliderPos)
                {
                    Audio.Instance.Manager.playSound("menuSelect", 100);
                }
                this.sliderPos = newPos;
            }
            pulse.update(gameTime);
            if (selected)
            {
                // Each step moves the knob 17.78 pixels, so position 10 sits about 178 pixels
                // along the back; while selected the knob also bobs upward with the pulse.
                this.sliderOff = new Vector2(this.sliderPos * 17.78f, -pulse.scaleFloat(10)) + this.backOff;
            }
            else
            {
                this.sliderOff = this.backOff + new Vector2(this.sliderPos * 17.78f, 0);
            }
        }
        

        /// <summary>
        /// Draws the menu item
        /// </summary>
        /// <param name="spriteBatch">For sprite drawing</param>
        /// <param name="menuRect">The rectangle that the menu item exists in (used for x off setting)</param>
        public void draw(SpriteBatch spriteBatch, Rectangle menuRect)
        {
            this.draw(spriteBatch, menuRect, true, true, Color.White);
        }
        /// <summary>
        /// Draws the menu item
        /// </summary>
        /// <param name="spriteBatch">For sprite drawing</param>
        /// <param name="menuRect">The rectangle that the menu item exists in (used for x off setting)</param>
        /// <param name="centered">specifies whether the plus Width and Height are used to center the menu item</param>
        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered)
        {
            this.draw(spriteBatch, menuRect, centered, true, Color.White);
        }

        /// <summary>
        /// Draws the menu item
        /// </summary>
        /// <param name="spriteBatch">For sprite drawing</param>
        /// <param name="menuRect">The rectangle that the menu item exists in (used for x off setting)</param>
        /// <param name="centered">specifies whether the plus Width and Height are used to center the menu item</param>
        /// <param name="menuCenter">should we draw based around the center of the menu</param>
        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter)
        {
            this.draw(spriteBatch, menuRect, centered, menuCenter, Color.White);
        }

        /// <summary>
        /// Draws the menu item
        /// </summary>
        /// <param name="spriteBatch">For sprite drawing</param>
        /// <param name="menuRect">The rectangle that the menu item exists in (used for x off setting)</param>
        /// <param name="centered">specifies whether the plus Width and Height are used to center the menu item</param>
        /// <param name="menuCenter">should we draw based around the center of the menu</param>
        /// <param name="color">color adjustments(exists for the choosing options, allows for colour choices)</param>
        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter, Color color)
        {
            // When hidden, nothing is drawn at all, not only the text.
            if (!this.visible)
            {
                return;
            }

            Vector2 DrawPos = new Vector2();

            DrawPos.X = menuRect.X;
            DrawPos.Y = menuRect.Y;

            DrawPos.X += (menuCenter ? (menuRect.Width / 2) : 0);

            DrawPos += this.position;

            if (centered)
            {
                // When centered, the item is drawn so that its middle, not its corner, is at the
                // computed point.
                DrawPos -= new Vector2((float)this.Width / 2.0f, (float)this.Height / 2.0f);
            }
            spriteBatch.Draw(this.leftTex, DrawPos, Color.White);
            spriteBatch.Draw(this.backTex, DrawPos + this.backOff, Color.White);
            spriteBatch.Draw(this.rightTex, DrawPos + this.rightOff, Color.White);

            if (this.amSelected)
            {
                spriteBatch.Draw(this.sliderSelTex, DrawPos + this.sliderOff, Color.White);
            }
            else
            {
                spriteBatch.Draw(this.sliderTex, DrawPos + this.sliderOff, Color.White);
            }

            // The text follows the right end, after the padding that Width counts.
            spriteBatch.DrawString(this.font, this.sliderText, DrawPos + this.rightOff + new Vector2((float)(this.rightTex.Width + 20), 0), Color.White);
        }
    }
}
