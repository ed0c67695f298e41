namespace Aldanex.Particles
{
    /// <summary>
    /// The Particle Global instance holder
    /// </summary>
    public static class Instance
    {
        /// <summary>
        /// holds the particle manager for global use
        /// </summary>
        /// <remarks>
        /// This must be set in the initialize function of each game.
        /// </remarks>
        public static IMintParticles Manager;
    }
}
