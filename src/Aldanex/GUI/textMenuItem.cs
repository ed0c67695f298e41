/*
 * A menu entry that shows fixed text through a menuString, which owns the entry's position and
 * per-frame state. update passes the selection flag to the menuString and also stores it. draw
 * then picks the colour from that stored flag.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Aldanex.GUI
{
    public class textMenuItem: IMenuItem
    {
        public string text { get; protected set; }
        SpriteFont font;
        bool amSelected;
        public menuString dispString { get; protected set; }
        /// <summary>
        /// Height is a fixed 20, while Width is measured from the font, so layout code gets the
        /// real text width but a constant row height.
        /// </summary>
        public int Height { get { return 20; } }
        public int Width { get { if (font != null) { return (int)font.MeasureString(text).X; } return 0; } }
        public bool visible { get; set; }

        public Vector2 position { get { return dispString.position; } set { dispString.position = value; } }

        public textMenuItem(string _text, SpriteFont _font)
        {
            // A null font is refused here because both Width and draw use it.
            if (_font == null)
            {
                throw new InvalidOperationException("Cannot pass null font");
            }
            text = _text;
            font = _font;
            dispString = new menuString(text, Vector2.Zero);
        }

        public textMenuItem(string _text, SpriteFont _font, Vector2 _position)
        {
            if (_font == null)
            {
                throw new InvalidOperationException("Cannot pass null font");
            }
            text = _text;
            font = _font;
            dispString = new menuString(text, _position);
        }

        public void reset()
        {

        }

        public void SetVisible(bool _visible)
        {
            visible = _visible;
        }

        public void update(GameTime gameTime, bool selected, MenuAction action)
        {
            dispString.Update(gameTime, selected);
            amSelected = selected;
        }

        /// <summary>
        /// The shorter overloads pass true for both centering flags and white as the colour.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Rectangle menuRect)
        {
            draw(spriteBatch, menuRect, true, true, Color.White);
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered)
        {
            draw(spriteBatch, menuRect, centered, true, Color.White);
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter) {
            draw(spriteBatch, menuRect, centered, menuCenter, Color.White);
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter, Color color)
        {
            // The colour shown comes from the selection state stored by the last update: white
            // when selected, blue otherwise.
            if (amSelected)
            {
                dispString.draw(spriteBatch, font, menuRect, centered, menuCenter, Color.White);
            }
            else
            {
                dispString.draw(spriteBatch, font, menuRect, centered, menuCenter, Color.Blue);
            }
        }

    }
}
