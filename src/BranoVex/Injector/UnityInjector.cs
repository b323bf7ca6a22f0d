using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.SocialPlatforms;
using BranoVex.Util;
using UnityEngine;

namespace BranoVex.Injector
{
    /// <summary>
    /// The scene's entry point. On Awake it builds the container from the common modules and the
    /// subclass's RegisterModules, hands every object the container creates to the
    /// GlobalEventDispatcher, and creates the singletons; then it forwards the Unity messages as
    /// Unity*Event events.
    /// </summary>
    public abstract class UnityInjector : MonoBehaviour
    {
        private GlobalEventDispatcher eventDispatcher;

        protected CmnTools.Suice.Injector Injector { get; private set; }

        protected abstract void RegisterModules();

        private void Awake()
        {
            Injector = new CmnTools.Suice.Injector();

            UnityTaskManager taskManager = new GameObject("UnityTaskManager").AddComponent<UnityTaskManager>();
            Injector.RegisterModule(new UnityTaskManagerModule(taskManager));
            Injector.RegisterModule(new SocialServicesModule());
            RegisterModules();

            eventDispatcher = Injector.GetInstance<GlobalEventDispatcher>();
            Injector.AddInstanceListener(eventDispatcher.AddListener);
            Injector.CreateEagerSingletons();
        }

        private void Start()
        {
            eventDispatcher.BroadcastEvent(new UnityStartEvent());
        }

        private void Update()
        {
            eventDispatcher.BroadcastEvent(new UnityUpdateEvent());
        }

        private void FixedUpdate()
        {
            eventDispatcher.BroadcastEvent(new UnityFixedUpdateEvent());
        }

        private void OnApplicationPause(bool isPaused)
        {
            eventDispatcher.BroadcastEvent(new UnityApplicationPauseEvent { IsPaused = isPaused });
        }

        private void OnApplicationFocus(bool isFocused)
        {
            eventDispatcher.BroadcastEvent(new UnityApplicationFocusEvent { IsFocused = isFocused });
        }

        private void OnApplicationQuit()
        {
            eventDispatcher.BroadcastEvent(new UnityApplicationQuitEvent());
        }
    }
}
