/*
 * Creates LeanTweenObject instances, handing each one the object to animate, its duration in
 * seconds, an optional parent tween and the shared UnityTaskManager. Being a singleton, one
 * factory and one task manager serve every tween it creates.
 */
using System.CodeDom;
using CmnTools.Suice;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Animation.Tween.LeanTween
{
    /// <summary>
    /// Singleton
    /// </summary>
    [Singleton]
    public class LeanTweenFactory : ITweenFactory
    {
        private readonly UnityTaskManager taskManager;

        [Inject]
        public LeanTweenFactory(UnityTaskManager taskManager)
        {
            this.taskManager = taskManager;
        }

        public ITweenActions CreateTween(GameObject objectToTween, float tweenTimeSeconds, TweenObject parent = null)
        {
            return new LeanTweenObject(this, objectToTween, tweenTimeSeconds, taskManager, parent);
        }
    }
}
