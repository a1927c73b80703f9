// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener and TextAsset (Unity 4 API): keeps what is set and whether it plays; blank clips last 0 s; a TextAsset holds its text.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop, playOnAwake = true;
        bool playing;
        int startTick;
        public void Play() { playing = clip != null; startTick = Host.ticks; }
        // A clip that is not looping stops after its length (at least the frame it started in).
        public bool isPlaying { get { return playing && (loop || Host.ticks < startTick + System.Math.Max(1, Mathf.CeilToInt(clip.length / Time.deltaTime))); } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
