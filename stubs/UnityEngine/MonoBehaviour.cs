// Stand-in for UnityEngine.MonoBehaviour (Unity 4 API): script base; lifecycle messages are sent by the Host loop, coroutines run on it.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        // Follows the object's active state: Awake once, then OnEnable/OnDisable on each change of (active and enabled).
        internal void Sync(bool goLive)
        {
            if (goLive && !awoken) { awoken = true; Host.Send(this, "Awake"); if (destroyed) return; }
            bool want = goLive && enabled;
            if (want == on) return;
            on = want;
            if (want) { Host.Send(this, "OnEnable"); if (!started && !Host.starting.Contains(this)) Host.starting.Add(this); }
            else Host.Send(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine); }
        // Unity 4 stops by name only the coroutines started by name (StartCoroutine(string)); src starts none that way.
        public void StopCoroutine(string methodName) { }
        // Unity 4.5+: stops this behaviour's coroutine that was started from that enumerator.
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Host.running) if (c.owner == (object)this && c.routine == routine) c.done = true; }
        public static void print(object message) { Debug.Log(message); }
    }
}
