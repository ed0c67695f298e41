namespace Aldanex.Audio
{
    /// <summary>
    /// The Audio Global instance holder
    /// </summary>
    public static class Instance
    {
        /// <summary>
        /// holds the audio manager for global use
        /// </summary>
        /// <remarks>
        /// This must be set in the initialize function of each game.
        /// </remarks>
        public static IMintAudio Manager;
    }
}
