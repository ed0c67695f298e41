using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.GUI
{
    /// <summary>
    /// An interface to implement a single Decal
    /// Decals are similar to particles 
    /// except they will only interact
    /// specifically to provide some sort of embellishment for menus
    /// </summary>
    /// <remarks>
    /// Renamed due to the fact particles are not intended for gui use
    /// and certainly not generated for menus and dont perfectly fit the particle model.
    /// 
    /// This interface is what is expected from a decal manager
    /// for the other elements of the library to function properly
    /// </remarks>
    interface IDecal
    {
        #region properties

        /// <summary>
        /// Whether this decal is ready for reuse.
        /// </summary>
        /// <remarks>
        /// when true the engine will remove it from the active list and 
        /// make it availible to the main loop for generation on demand
        /// </remarks>
        bool alive { get; }

        #endregion properties

        #region public methods

        /// <summary>
        /// Update instance (physics & animation)
        /// </summary>
        /// <param name="gameTime">Update GameTime</param>
        void update(GameTime gameTime );

        
        /// <summary>
        /// Used to submit all the vertex info for the decal for a effects.SpriteBatch structure
        /// </summary>
        /// <param name="spriteBatch">Existing SpriteBatch</param>
        void drawBatched(SpriteBatch spriteBatch );


        /// <summary>
        /// Used to draw the decal should only be called if not doing a batch call
        /// </summary>
        /// <param name="spriteBatch">Existing SpriteBatch</param>
        void draw(SpriteBatch spriteBatch);
        #endregion

    }
}
