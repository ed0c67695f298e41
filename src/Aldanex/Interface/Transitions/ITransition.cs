using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.Interface.Transitions
{
    /// <summary>
    /// A transition is how one changeable object is removed and
    /// another brought on
    /// </summary>
    public interface ITransition
    {

        /// <summary>
        /// Whether or not the transition has completed.
        /// </summary>
        bool finished( );


        /// <summary>
        /// Start the transition between the given objects
        /// </summary>
        /// <param name="from">the screen transitioning from</param>
        /// <param name="to">The inbound screen</param>
        void begin( IChangeable from, IChangeable to );


        /// <summary>
        /// Update the screen transition state to represent the command
        /// </summary>
        /// <param name="gameTime">Elapsed time</param>
        void update( GameTime gameTime );


        /// <summary>
        /// Do a draw of the current state.  Inside some sprite batch call
        /// </summary>
        void draw( SpriteBatch spriteBatch );
    }
}
