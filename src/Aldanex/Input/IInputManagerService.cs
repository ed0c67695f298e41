using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace Aldanex.Input
{
    /// <summary>
    /// The enumeration of all allowed possible logical player
    /// Indexs
    /// </summary>
    /// <remarks>
    /// This uses one more additional returncodes then there are actual players
    /// to account for the keyboard being the most "Player" inteactive for a PC.
    /// </remarks>
    public enum LogicalGamerIndex {
            /// <summary>
            /// One = 0, = player 1 in single player, red in 4 player
            /// </summary>
            One,
            /// <summary>
            /// Two = 1,= player 2 in multiplayer, green in 4 player
            /// </summary>
            Two,
            /// <summary>
            /// Three = 2, = player 3 in 4 player
            /// </summary>
            Three,
            /// <summary>
            /// Four = 3, = player 4 in 4 player
            /// </summary>
            Four,
            /// <summary>
            /// keyboard index is the interface player keys
            /// </summary>
            Keyboard }


    /// <summary>
    /// An Interface providing what is assumbed to be a fundemental set of 
    /// methodology a game may need to query to be sure there are no conflicts.
    /// </summary>
    public interface IInputManagerService
    {
        #region Initialisation

        /// <summary>
        /// Gets the last player that hit start.
        /// </summary>
        PlayerIndex lastPlayerStartButton
        {
            // Only gamepads report here; a start from the keyboard shows in
            // lastPlayerStartKeyboard.
            get;
        }


        /// <summary>
        /// Gets whether the keyboard had start.
        /// </summary>
        bool lastPlayerStartKeyboard
        {
            get;
        }

        /// <summary>
        /// The players attached to the input system...
        /// </summary>
        Dictionary<LogicalGamerIndex, InputState> playerInputs
        {
            // Keyed by logical index, so Keyboard can hold its own input state next to the four
            // pads.
            get;
        }



        /// <summary>
        /// Wait for the specified (or any) button press
        /// </summary>
        /// <param name="button">Button</param>
        /// <returns>If button was pressed</returns>
        bool waitForButtonPress(Buttons button);


        /// <summary>
        /// Wait for the specified (or any) button press
        /// </summary>
        /// <returns>If button was pressed</returns>
        bool waitForButtonPress();

        /// <summary>
        /// Waits for a start button press, in priority order.
        /// </summary>
        /// <returns>True if the button was pressed, false otherwise.</returns>
        bool waitForStartButtonPress();

        /// <summary>
        /// This adds a new input player, presumably becuase there is a new client in the system
        /// that wants members of our "controller" family
        /// </summary>
        void setLogicalPlayer(LogicalGamerIndex logicalPlayer, PlayerIndex player, bool useKeyboard);

        #endregion
    }
}
