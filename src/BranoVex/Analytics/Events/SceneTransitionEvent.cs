using BranoVex.EventDispatcher;
using BranoVex.State;

namespace BranoVex.Analytics.Events
{
    /// <summary>
    /// Dispatched when a scene transition occurs in Unity
    /// </summary>
    public class SceneTransitionEvent : DispatchedEvent
    {
        /// <summary>
        /// The name of the scene the user was previously on
        /// </summary>
        public readonly string fromScene;
        
        /// <summary>
        /// The name of the scene the user is now on
        /// </summary>
        public readonly string toScene;

        /// <summary>
        /// Parameters are the previous and the new scene names, in that order.
        /// </summary>
        public SceneTransitionEvent(string from, string to)
        {
            toScene = to;
            fromScene = from;
        }
    }
}
