/*
 * Draws one line of menu text at its position, shifted by the menu rectangle's corner and
 * optionally by half the rectangle's width, either centred on that point or with its corner there.
 * While the item is selected, Update advances a cosine sway of up to 20 pixels sideways and eases
 * it in. When the item is deselected the sway freezes and eases back out. Update and draw share
 * lerpFactor and animOffset, so the sway only shows if Update runs between draws.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.GUI
{
    public class menuString
    {
        public string str { get; set; }
        public Vector2 position { get; set; }

        /// <summary>
        /// Copy of menuRect's top-left corner from the last draw, added to every drawn position.
        /// </summary>
        protected Vector2 offset;

        protected Vector2 animOffset;
        protected Vector2 animLerpOffset;
        /// <summary>
        /// lerpFactor, kept between 0 and 1, blends from the resting spot to the swayed one;
        /// lerpDelta is its step for the current Update.
        /// </summary>
        protected float lerpDelta;
        protected float lerpFactor;
        protected float animAngle;

        public menuString(string _str, Vector2 _position)
        {
            str = _str;
            position = _position;
            offset = Vector2.Zero;

            animAngle = 0;
            animOffset = Vector2.Zero;
            animLerpOffset = Vector2.Zero;
            lerpFactor = 0;
        }

        public void Update(GameTime gameTime, bool selected)
        {
            // The step is per call, not per millisecond: 50 Updates take the sway fully in or out,
            // whatever the frame time.
            lerpDelta = -0.02f;
            if (selected)
            {
                lerpDelta = 0.02f;
                // animAngle grows by 120 per second, and with the 0.01745 factor inside the cosine
                // one full swing takes about 3 seconds. Example: a 16 ms frame adds 1.92.
                animAngle += (gameTime.ElapsedGameTime.Milliseconds / 1000f) * 120f;
                animOffset.X = (float)Math.Cos(0.01745f * animAngle) * 20f;
            }

            lerpFactor += lerpDelta;

            if (lerpFactor < 0)
                lerpFactor = 0;
            
            if (lerpFactor > 1)
                lerpFactor = 1;
        }


        public void draw(SpriteBatch spriteBatch, SpriteFont font, Rectangle menuRect, bool centered, bool menuCenter, Color color)
        {
            if (offset.X != menuRect.X || offset.Y != menuRect.Y)
            {
                offset.X = menuRect.X;
                offset.Y = menuRect.Y;
            }

            Vector2 menuOff = Vector2.Zero;


            if (menuCenter)
                menuOff.X = menuRect.Width / 2;

            if (centered)
            {
                // MeasureString gives the text's width and height, and half of each is taken off
                // position so the middle of the text lands on it. Example: 100 by 20 text at (0,
                // 50) is drawn from (-50, 40) before the offsets are added.
                Vector2 Origin = font.MeasureString(str);
                Origin.X = position.X - (Origin.X / 2);
                Origin.Y = position.Y - (Origin.Y / 2);

                // Only the end point carries animOffset, so at lerpFactor 0 the text is at rest
                // and at 1 it shows the full sway.
                animLerpOffset = Vector2.Lerp(Origin + offset + menuOff, Origin + offset + menuOff + animOffset, lerpFactor);

                spriteBatch.DrawString(font, str, animLerpOffset, color);
            }
            else
            {
                animLerpOffset = Vector2.Lerp(position + offset + menuOff, position + offset + menuOff + animOffset, lerpFactor);

                spriteBatch.DrawString(font, str, animLerpOffset, color);
            }
        }
    }
}
