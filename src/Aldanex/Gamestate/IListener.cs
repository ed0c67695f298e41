namespace Aldanex.Gamestate
{
    /// <summary>
    /// IListener provides a mechanism to associate an object with
    /// a buton click or other mechanism of calling the screen stack
    /// for cleanup after the fact
    /// </summary>
    /// <remarks>
    /// The general idea is that we attach one of these to the 
    /// set of dialogs we are placing on some stack of groups we may want
    /// to listeen to.  Then when the pop dialog is called on the stack,
    /// the existing stack indicates listners being notified if 
    /// the dialogs are not notifying themselves
    /// </remarks>
    /// <example>
    /// seeing as this is used in hit detectors, etc. this is really
    /// a helper interface in most respects
    /// </example>
    public interface IListener
    {
        /// <summary>
        /// Send a message out to the listener stack....
        /// weho, really just a callback with a listener
        /// </summary>
        /// <param name="message">any message</param>
        void sendMessage(string message);
    }
}
