namespace Aldanex.Interface.Transitions
{
    /// <summary>
    /// A changeable component will implement this so it can be
    /// run through a specific transition
    /// </summary>
    /// <remarks>
    /// Just have to hack these 
    /// calls into the Render() method and pass a self reference to the transition 
    /// class used to transition between screens
    /// </remarks>
    public interface IChangeable
    {
        /// <summary>
        /// call the change methods on the screen
        /// </summary>
        void transDraw( );

        
        /// <summary>
        /// call the on enter method implimented by the implementors
        /// </summary>
        void onEnterTrans( );


        
        /// <summary>
        /// call the on exit method implimented by the implementors.
        /// </summary>
        void onExitTrans( );


    }
}
