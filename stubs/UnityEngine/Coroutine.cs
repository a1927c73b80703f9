// Stand-in for UnityEngine.Coroutine, WaitForSeconds and AsyncOperation (Unity 4 API): what a coroutine yields and waits on.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
        internal Coroutine waiter;   // the coroutine that yielded this one

        internal bool Ready()
        {
            if (wait is WaitForSeconds) return Time.time >= until - 1e-4f;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation a) return a.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
