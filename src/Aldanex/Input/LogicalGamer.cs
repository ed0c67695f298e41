/*
 * Holds one shared, writable table that by default maps logical index 0 to controller One through
 * 3 to Four. A SetPlayerIndex call changes what every later GetPlayerIndex returns for that index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.Input
{
    /// <summary>
    /// Maps logical gamer indices to the player indices of the controllers.
    /// </summary>
    public static class LogicalGamer
    {
        static readonly PlayerIndex[] playerIndices = new PlayerIndex[4] { 
            PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };

        public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
        {
            // The enum's integer value is used directly as the array index, so values outside 0 to
            // 3 throw IndexOutOfRangeException.
            return playerIndices[(int)index];
        }

        public static void SetPlayerIndex(LogicalGamerIndex gamerIndex, PlayerIndex playerIndex)
        {
            playerIndices[(int)gamerIndex] = playerIndex;
        }
    }
}
