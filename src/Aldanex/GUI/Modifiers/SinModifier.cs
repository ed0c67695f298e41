/*
 * Produces a scale offset that swings along a sine wave over time and applies it to rectangles,
 * vectors, floats and ints for pulsing GUI elements. update advances a phase angle from elapsed
 * game time, and every scaling call reads currentVar at that moment, so results only change after
 * update has run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.GUI.Modifiers
{
    public class SinModifier : IGUIModifier
    {
        /// <summary>
        /// Degrees of phase per millisecond, 360 * freq / 1000, so freq is cycles per second; freq
        /// 0.5 gives 0.18, which is one full cycle every 2000 ms.
        /// </summary>
        private float degPerMilli;

        private float freq;
        private float period;
        private float variation;

        /// <summary>
        /// Stays within 0.5 ± variation/2; with variation 0.4, angle 90 gives 0.7 and angle 270
        /// gives 0.3.
        /// </summary>
        public float currentVar { get { return 0.5f + ((float)Math.Sin(MathHelper.ToRadians(currentAngle)) / 2.0f) * this.variation; } }

        private float currentAngle;

        /// <summary>
        /// The same field is reused for every rectangle result, but Rectangle is a struct, so each
        /// caller gets its own copy.
        /// </summary>
        private Rectangle theRect;

        public SinModifier(float _freq, float _variation)
        {
            this.freq = _freq;
            this.period = 1000.0f / _freq;
            this.variation = _variation;
            this.currentAngle = 0;
            this.degPerMilli = 360f * _freq/1000f;
        }

        public void reset()
        {
            this.currentAngle = 0;
        }

        public void update(GameTime gameTime)
        {
            // Uses the Milliseconds component of the frame time, so any whole seconds in a frame
            // longer than one second are not counted.
            float dAng = gameTime.ElapsedGameTime.Milliseconds * degPerMilli;

            // Wrapping at 360 keeps the angle small without changing its sine.
            this.currentAngle = (this.currentAngle + dAng) % 360;
        }

        public Rectangle scaledRect(Vector2 pos, int width, int height, bool center)
        {
            if (center)
            {
                // width / 2 is integer division done before scaling, so for an odd width the
                // half-pixel is lost before the offset is computed.
                this.theRect.X = (int)pos.X - (int)((1 + currentVar) * (width / 2));
                this.theRect.Y = (int)pos.Y - (int)((1 + currentVar) * (height / 2));
                this.theRect.Width = (int)((1 + currentVar) * width);
                this.theRect.Height = (int)((1 + currentVar) * height);
            }
            else
            {
                // With center false, pos is the top-left corner of the scaled rectangle.
                this.theRect.X = (int)pos.X;
                this.theRect.Y = (int)pos.Y;
                this.theRect.Width = (int)((1 + currentVar) * width);
                this.theRect.Height = (int)((1 + currentVar) * height);
            }

            return this.theRect;
        }

        public Rectangle scaleRect(Rectangle orig)
        {
            // Scales the rectangle by 1 + currentVar around its centre, as scaledRect does.
            this.theRect.X = orig.X - (int)(this.currentVar * orig.Width / 2);
            this.theRect.Y = orig.Y - (int)(this.currentVar * orig.Height / 2);
            this.theRect.Width = (int)((1 + this.currentVar) * orig.Width);
            this.theRect.Height = (int)((1 + this.currentVar) * orig.Height);

            return this.theRect;
        }

        public Vector2 scaledVector(float x, float y)
        {
            // Vector, float and int scaling multiply by 1 - currentVar, so these values shrink
            // while rectangles grow, and the reverse.
            return new Vector2(x * (1.0f - this.currentVar), y * (1.0f - this.currentVar));
        }

        public Vector2 scaleVector(Vector2 orig)
        {
            return new Vector2(orig.X * (1.0f - this.currentVar), orig.Y * (1.0f - this.currentVar));
        }

        public float scaleFloat(float orig)
        {
            return orig * (1.0f - this.currentVar);
        }

        public int scaleInt(int orig)
        {
            return (int)((float)orig * (1.0f - this.currentVar));
        }
    }
}
