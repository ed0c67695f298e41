#region File Description
//-----------------------------------------------------------------------------
// PulseModifier.cs
//
// Modifier to make GUI manipulations (like buttons selected) pulse.
//-----------------------------------------------------------------------------
#endregion
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Aldanex.GUI.Modifiers
{
    /// <summary>
    /// Grows and shrinks by currentVar, which sweeps back and forth within about plus or minus half
    /// of variation.
    /// </summary>
    class PulseModifier : IGUIModifier
    {        
        float freq;
        float period;
        float variation;
        float currentVar;

        int varDir;
        Rectangle theRect;

        /// <summary>
        /// Constructor pulse with a given freq of heartbeats per second and variation
        /// </summary>
        /// <param name="_freq"></param>
        /// <param name="_variation"></param>
        public PulseModifier(float _freq, float _variation)
        {
            freq = _freq;
            // Period in milliseconds per beat: 2 beats per second gives 500.
            period = 1000 / _freq;

            variation = _variation;
            theRect = new Rectangle();
            varDir = 1;
        }

        /// <summary>
        /// reset pulse modifier
        /// </summary>
        public void reset() 
        { 
            varDir = 1;
            currentVar = 0;
        }

        /// <summary>
        /// Update system in time to objects on screen
        /// </summary>
        /// <param name="gameTime"></param>
        public void update(GameTime gameTime)
        {
            // Step per frame is freq times variation per second; with freq 2, variation 0.2 and 16
            // ms this adds 0.0064.
            float varVal = freq * variation / 1000 * gameTime.ElapsedGameTime.Milliseconds;
            currentVar += varVal * varDir;

            // Direction flips only after the value passes a bound, so it can overshoot by up to
            // one step.
            if (currentVar < -variation / 2 || currentVar > variation / 2)
            {
                varDir *= -1; 
            }
        }

        public Microsoft.Xna.Framework.Rectangle scaledRect(Vector2 pos, int width, int height, bool center)
        {
            if (center)
            {
                // Centered mode scales around pos; with currentVar 0.1 and width 100 the rect is
                // 110 wide and starts at pos.X minus 55.
                theRect.X = (int)pos.X - (int)((1 + currentVar) * (width / 2));
                theRect.Y = (int)pos.Y - (int)((1 + currentVar) * (height / 2));
                theRect.Width = (int)((1 + currentVar) * width);
                theRect.Height = (int)((1 + currentVar) * height);
            }
            else // follows the standard of modifing only to the right and down.
            {
                // Non-centered mode keeps pos as the top-left corner of the scaled rect.
                theRect.X = (int)pos.X;
                theRect.Y = (int)pos.Y;
                theRect.Width = (int)((1 + currentVar) * width);
                theRect.Height = (int)((1 + currentVar) * height);
            }
            return theRect;
        }

        public Microsoft.Xna.Framework.Rectangle scaleRect(Microsoft.Xna.Framework.Rectangle orig)
        {
            // Scales the rect by 1 + currentVar around its centre, as scaledRect does.
            theRect.X = orig.X - (int)(currentVar * orig.Width / 2);
            theRect.Y = orig.Y - (int)(currentVar * orig.Height / 2);
            theRect.Width = (int)((1 + currentVar) * orig.Width);
            theRect.Height = (int)((1 + currentVar) * orig.Height);

            return theRect;
        }

        public Microsoft.Xna.Framework.Vector2 scaledVector(float x, float y)
        {
            // The vector and number scalers use 1 minus currentVar, so they shrink while the rects
            // grow.
            return new Vector2(x * (1 - currentVar), y * (1 - currentVar));
        }

        public Microsoft.Xna.Framework.Vector2 scaleVector(Vector2 orig)
        {
            return new Vector2(orig.X * (1 - currentVar), orig.Y * (1 - currentVar));
        }

        public float scaleFloat(float orig)
        {
            return orig * (1 - currentVar);
        }

        public int scaleInt(int orig)
        {
            // For 10 with currentVar 0.1 this gives 9; the cast drops the fraction.
            return (int)((float)orig * (1 - currentVar));
        }    
    }
}
