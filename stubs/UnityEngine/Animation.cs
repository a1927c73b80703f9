// Stand-in for the legacy UnityEngine.Animation (Unity 4 API): clips by name, any name asked for exists as a blank (0 s) clip; plays and queues them on the frame clock.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1, length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip = new AnimationClip();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current, queued;
        int startTick;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        // The tick the current clip ends at: its length at its speed, at least one frame.
        int endTick { get { return startTick + (current.speed == 0 ? 1 : System.Math.Max(1, Mathf.CeilToInt(current.length / System.Math.Abs(current.speed) / Time.deltaTime))); } }

        public bool isPlaying
        {
            get
            {
                if (current != null && queued != null && Host.ticks >= endTick) { startTick = endTick; current = queued; queued = null; }
                return current != null && Host.ticks < endTick;
            }
        }
        public bool IsPlaying(string name) { return isPlaying && current.name == name; }
        public bool Play() { return Play(clip.name); }
        public bool Play(string name) { current = this[name]; queued = null; startTick = Host.ticks; return true; }
        public void CrossFade(string name) { Play(name); }
        public void PlayQueued(string name) { if (isPlaying) queued = this[name]; else Play(name); }
        public void CrossFadeQueued(string name) { PlayQueued(name); }
        public void Stop() { current = queued = null; }
    }
}
