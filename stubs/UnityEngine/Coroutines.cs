// Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds and AsyncOperation, read by the
// coroutine scheduler in Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double waitUntil;
        internal object waitingFor;
        internal bool finished;
        internal int lastStepFrame = -1;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress is 0 until done, then 1; Unity reports values in between.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public int priority { get; set; }
    }
}
