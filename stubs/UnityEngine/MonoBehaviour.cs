// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. The engine loop (Engine.cs)
// finds its messages (Awake, OnEnable, Start, Update, ...) by reflection and runs its coroutines.
using System.Collections;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
    }
}
