using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Aldanex.GUI
{
    /// <summary>
    /// An enum representing an action that should be sent back to the owner.
    /// nothing is the most common (i.e. who cares), left and right give the selected for a couple states
    /// </summary>
    /// <remarks>
    /// this is mainly used for nasty selection situations
    /// </remarks>
    public enum MenuAction
    {
        /// <summary>
        /// Menu Action Nothing
        /// </summary>
        nothing,
        /// <summary>
        /// Menu Action Left
        /// </summary>
        left,
        /// <summary>
        /// Menu Action Right
        /// </summary>
        right
    };


    /// <summary>
    /// Interface to the generic MenuItem functionality
    /// </summary>
    public interface IMenuItem
    {
        #region properties

        /// <summary>
        /// The position of the item relative to a base (upper left) coordinate system
        /// </summary>
        Vector2 position { get; set; }

        /// <summary>
        /// The height of the menu option
        /// </summary>
        int Height { get; }

        /// <summary>
        /// The width of the menu option
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Boolean indicating whether the menu item is even visible
        /// </summary>
        bool visible { get; }

        #endregion

        #region public methods

        /// <summary>
        /// Sets the visibility of the item.
        /// </summary>
        void SetVisible(bool visible);

        /// <summary>
        /// Resets the title screen to make it ready for another transition
        /// </summary>
        void reset();

        /// <summary>
        /// Update the item
        /// </summary>
        /// <param name="gameTime">GameTime instance</param>
        void update(GameTime gameTime, bool selected, MenuAction action);

        /// <summary>
        /// Draw the option in a upper-left base situation
        /// </summary>
        /// <param name="spriteBatch">the current SpriteBatch</param>
        /// <param name="menuRect">The bounding box for the menu in a base frame</param>
        void draw(SpriteBatch spriteBatch, Rectangle menuRect);

        /// <summary>
        /// Draw the option optionally in base frame
        /// </summary>
        /// <param name="spriteBatch">the current SpriteBatch</param>
        /// <param name="menuRect">The bounding box for the menu in a base frame</param>
        /// <param name="centered">If the object should be centered on y axis and x axis</param>
        void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered);

        /// <summary>
        /// Draw the option optionally in base frame
        /// </summary>
        /// <param name="spriteBatch">the current SpriteBatch</param>
        /// <param name="menuRect">The bounding box for the menu in a base frame</param>
        /// <param name="centered">If the object should be centered on y axis and x axis</param>
        /// <param name="menuCenter">
        /// if the object is y center,
        /// if this is true, the object is centered on the center of teh menu instead of the center
        /// of the screen
        /// </param>
        void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter);

        /// <summary>
        /// Draw the option optionally in base frame
        /// </summary>
        /// <param name="spriteBatch">the current SpriteBatch</param>
        /// <param name="menuRect">The bounding box for the menu in a base frame</param>
        /// <param name="centered">If the object should be centered on y axis and x axis</param>
        /// <param name="menuCenter">
        /// if the object is center,
        /// if this is true, the object is centered on the center of teh menu instead of the center
        /// of the screen
        /// </param>
        /// <param name="color">color to tint the object</param>
        void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter,Color color);

        #endregion
    }
}
