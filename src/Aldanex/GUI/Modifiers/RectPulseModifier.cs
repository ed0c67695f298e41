/*
 * Produces a pulsing scale factor for GUI elements: update swings currentVar back and forth around
 * zero, and the scale methods apply it. Rectangles grow by 1 + currentVar while vectors, floats
 * and ints shrink by 1 - currentVar, so the two kinds pulse in opposite directions. Both rectangle
 * methods write into the one theRect field, and because Rectangle is a struct each caller receives
 * its own copy.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Aldanex.GUI.Modifiers
{
    class RectPulseModifier : IGUIModifier
    {
        private float freq, period, variation, currentVar;
        private int varDir;
        private Rectangle theRect;
        public RectPulseModifier(float _freq, float _variation)
        {
            freq = _freq;
            period = 1000 / _freq;
            variation = _variation;
            theRect = new Rectangle();
            varDir = 1;
            
        }
        /// <summary>
        /// Restarts the pulse at scale 1, moving toward larger rectangles.
        /// </summary>
        public void reset()
        {
            varDir = 1;
            currentVar = 0;
        }
        public void update(GameTime gameTime)
        {
                // The speed is freq * variation per second, so a full swing from -variation/2 to
                // +variation/2 and back (2 * variation) takes 2 / freq seconds; with freq 2,
                // variation 0.2 and a 16 ms frame, step = 2 * 0.2 / 1000 * 16 = 0.0064.
                float step = freq * variation / 1000.0F * (float)gameTime.ElapsedGameTime.Milliseconds;
                currentVar += step * varDir;
                // The direction flips only after a bound is crossed, so currentVar can overshoot
                // it by up to one step before heading back.
                if (currentVar < -(variation / 2.0f) || currentVar > (variation / 2.0f))
                {
                    varDir = -varDir;
                }
        }
        public Rectangle scaledRect(Vector2 pos, int width, int height, bool center)
        {
            if (center)
            {
                // Centred mode keeps pos as the centre; width / 2 is integer division, so width
                // 101 with currentVar 0.1 gives X = pos.X - (int)(1.1 * 50) = pos.X - 55 and Width
                // = (int)111.1 = 111.
                theRect.X = (int)pos.X - (int)((1.0f + currentVar) * (width / 2));
                theRect.Y = (int)pos.Y - (int)((1.0f + currentVar) * (height / 2));
                theRect.Width = (int)((1.0f + currentVar) * width);
                theRect.Height = (int)((1.0f + currentVar) * height);   
            }
            else
            {
                theRect.X = (int)pos.X;
                theRect.Y = (int)pos.Y;
                theRect.Width = (int)((1.0f + currentVar) * width);
                theRect.Height = (int)((1.0f + currentVar) * height);  
            }
            return theRect;
        }
        /// <summary>
        /// Scales the rectangle by 1 + currentVar around its centre, as scaledRect does.
        /// </summary>
        public Rectangle scaleRect(Rectangle orig)
        {
            // Only the growth, currentVar * size / 2, is subtracted, so the centre stays put: a
            // 100-wide rectangle at X 0 with currentVar 0.1 becomes X -5, Width 110.
            theRect.X = orig.X - (int)(currentVar * orig.Width / 2);
            theRect.Y = orig.Y - (int)(currentVar * orig.Height / 2);
            theRect.Width = (int)((1.0f + currentVar) * orig.Width);
            theRect.Height = (int)((1.0f + currentVar) * orig.Height);
            return theRect;
        }
        public Vector2 scaledVector(float x, float y)
        {
            // A currentVar of 0.1 gives a factor of 0.9 here; scaleInt truncates its product
            // toward zero.
            return new Vector2(x * (1.0f - currentVar), y * (1.0f - currentVar));
        }
        public Vector2 scaleVector(Vector2 orig)
        {
            return new Vector2(orig.X * (1.0f - currentVar), orig.Y * (1.0f - currentVar));
        }
        public float scaleFloat(float orig)
        {
            return orig * (1.0f - currentVar);
        }
        public int scaleInt(int orig)
        {
            return (int)(orig * (1.0f - currentVar));
        }
    }
}
