using System.Linq;
using Microsoft.Xna.Framework;

using Aldanex.Components;

namespace Aldanex.Particles
{
    /// <summary>
    /// An interface to the particulate functionality
    /// </summary>
    /// <remarks>
    /// allows invokes of particulate as well
    /// as building new ones and resetting the pools
    /// </remarks>
    public interface IMintParticles
    {
        /// <summary>
        /// Starts an effect at a given position, group defaults to the main 
        /// "game" partitioning
        /// </summary>
        /// <param name="effect">the effect identifer</param>
        /// <param name="_position">a 2D position where the effect sould start</param>
        /// <param name="life">the life of the effect, negative life is infinite</param>
        void fireEffect(string effect, Vector2 _position, int life);


        /// <summary>
        /// Add a special effect starting at a special position on a group
        /// </summary>
        /// <param name="effect">the particulate effect to fire</param>
        /// <param name="_position">the position to start it</param>
        /// <param name="life">how long it should last, negative life is infinite</param>
        /// <param name="group">what partition it is in</param>
        void fireEffect(string effect, Vector2 _position, int life, string group);
        

        /// <summary>
        /// Creates a new pool for the given effect of a certain depth
        /// </summary>
        /// <param name="effect">to setup design pool for</param>
        /// <param name="poolSize">the size of the pool</param>
        void initPool(string effect, int poolSize);
        

        /// <summary>
        /// Add an instance of a particle engine to a list/
        /// </summary>
        /// <remarks>
        /// this is not normally recommended to be called 
        /// outside fire effect as it has no concept of effect
        /// only instances of effects 
        /// </remarks>
        /// <param name="nInst">an instance to add to the engine</param>
        /// <param name="group">any group to partition it</param>
        void addInstance(particleEffectInstance nInst, string group);

        /// <summary>
        /// Creates a particle engine effect of a certain type
        /// </summary>
        /// <remarks>
        /// this is not normally recommended to be called 
        /// outside fire effect as it has no concept of effect
        /// only instances of effects 
        /// </remarks>
        /// <param name="effect">the effect identifier to use in the particular situation</param>
        /// <param name="_position">where it should be drawn from</param>
        /// <param name="life">how long it should last, negative is infinite</param>
        particleEffectInstance createEffect(string effect, Vector2 _position, int life);

        /// <summary>
        /// Remove all active particle instances and return them to the pool
        /// </summary>
        /// <param name="group">the group to identify remove from</param>
        void Clear(string group);

        /// <summary>
        /// Execute an update on the system for all particle instances on their list
        /// </summary>
        /// <param name="gameTime">XNA gametime</param>
        /// <param name="group">the group to use</param>
        void Update(GameTime gameTime, string group);


        /// <summary>
        /// Draw all the particle effects on the current list
        /// </summary>
        /// <param name="group">the group to utilize for the chosen particle</param>
        void Draw(string group);


    }
}
