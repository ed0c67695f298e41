using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.GUI.Modifiers
{
    /// <summary>
    /// Represents a governor to an array of values that will be moved through over time.
    /// </summary>
    /// <remarks>
    /// This interface allows multiple movement methods..  The number of GUIValues stored is implementor dependent
    /// 
    /// Upon reset of the item, the first GUIValue will be the sole current value.  It is up to the implementor
    /// to step through these items on the update calls.
    /// </remarks>
    interface IGUIModifier
    {
        /// <summary>
        /// Resets the modifier to the initial position.
        /// </summary>
        void reset();

        /// <summary>
        /// Updates the modifier.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        void update(GameTime gameTime);


        #region Lookup Functions
        // Lookup functions that are virtualised to allow for moving
        // through arrays of values.

        /// <summary>
        /// Gets the scaled rectangle for the given width, height and position.
        /// </summary>
        /// <param name="pos">The position of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="center">Whether the rectangle should be offset to the
        /// center.</param>
        /// <returns>The scaled rectangle of the given dimensions.</returns>
        Rectangle scaledRect(Vector2 pos, int width, int height, bool center);


        /// <summary>
        /// Returns a scaled version of the given rectangle.
        /// </summary>
        /// <param name="orig">The rectangle to scale.</param>
        /// <returns>The scaled rectangle.</returns>
        Rectangle scaleRect(Rectangle orig);


        /// <summary>
        /// Returns a two-dimensional vector making up the given
        /// x and y coordinates, scaled to the current screen size.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>A vector representing the given position.</returns>
        Vector2 scaledVector(float x, float y);


        /// <summary>
        /// Scales a two-dimensional vector based on the current screen size.
        /// </summary>
        /// <param name="orig">The vector to scale.</param>
        /// <returns>The vector scaled to the current screen size.</returns>
        Vector2 scaleVector(Vector2 orig);


        /// <summary>
        /// Scales a floating point number to the current screen size.
        /// </summary>
        /// <param name="orig">The number to scale.</param>
        /// <returns>The scaled number.</returns>
        float scaleFloat(float orig);


        /// <summary>
        /// Scales an integer to the current screen size.
        /// </summary>
        /// <param name="orig">The integer to scale.</param>
        /// <returns>The scaled integer.</returns>
        int scaleInt(int orig);

        #endregion
    }
}
