/*
 * Tests a combined Buttons mask against a pad state, returning true as soon as any one button in
 * the mask is down.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;

namespace Aldanex.Input
{
    public static class GamePadStateExtensions
    {
        /// <summary>
        /// Every public static field of the enum, that is each named Buttons value; Select is
        /// deferred, so the values are read again on each enumeration.
        /// </summary>
        private static readonly IEnumerable<Buttons> individualButtons = 
            typeof(Buttons).GetFields(BindingFlags.Static | BindingFlags.Public).Select(x => (Buttons)x.GetValue(null));

        public static void Initialize()
        {
        }

        public static bool AreAnyButtonsPressed(this GamePadState state, Buttons buttons)
        {
            foreach (Buttons button in individualButtons)
            {
                // Only named values that share a bit with the mask are tested, and the first one
                // held down returns true.
                if ((buttons & button) != 0)
                {
                    if (state.IsButtonDown(button)) return true;
                }
            }
            return false;
        }
    }
}
