using System.Linq;
using Aldanex.Interface.Transitions;
using Aldanex.Gamestate;

namespace Aldanex.Interface
{
    /// <summary>
    /// This is basically to wrap the dictionary of screens plus allow for manipulation
    /// to pull off automatic transition between screens
    /// </summary>
    /// <remarks>
    /// Theoretically to get it to do anything, the implementer should pass a transition
    /// object to implement how screens come on and off the stack to the "actionSequence" object
    /// </remarks>
    interface IScreenContainer
    {
        /// <summary>
        /// Allow for the dynamic following of foce based on
        /// GameScreens rather then just strings
        /// </summary>
        /// <param name="newScreen">new screen</param>
        /// <param name="transition">the transition object from this manager</param>
        void changeScreen(GameScreen newScreen, ITransition transition);

        /// <summary>
        /// allow for the dynamic following of string based screens in gamestates
        /// </summary>
        /// <param name="newScreen">the new screen to follow</param>
        /// <param name="transition">the transition object from this manager</param>
        void changeScreen(string newScreen, ITransition transition);



        /// <summary>
        /// Adds a new screen to the list of screens to show.
        /// </summary>
        /// <param name="newScreen">The GameScreen to add.</param>
        /// <param name="screenName">The name of the screen.</param>
        /// <returns>The screen just added.</returns>
        GameScreen addScreen(GameScreen newScreen, string screenName);


        /// <summary>
        /// Removes a screen to the list of screens to show.
        /// </summary>
        /// <param name="oldScreen">The name of the screen to remove.</param>
        void removeScreen(GameScreen oldScreen);


        /// <summary>
        /// Removes a screen from the list of screens to show.
        /// </summary>
        /// <param name="oldScreen">The name of the screen to remove.</param>
        void removeScreen(string oldScreen);
    }
}
