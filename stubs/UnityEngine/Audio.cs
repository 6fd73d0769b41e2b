// Stand-in for the Unity engine's AudioSource and AudioClip (plain: plays no sound; a source counts as playing for its
// clip's length in Time.time, or until stopped when it loops).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        float volumeValue = 1f, offset, startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        float Elapsed { get { return offset + Time.time - startedAt; } }
        public bool isPlaying
        {
            get
            {
                if (playing && (clip == null || !loop && Elapsed >= clip.length)) { playing = false; offset = 0f; }
                return playing;
            }
        }
        public float time
        {
            get { return isPlaying ? (loop && clip.length > 0f ? Elapsed % clip.length : Elapsed) : offset; }
            set { offset = value; startedAt = Time.time; }
        }
        public void Play() { if (isPlaying) offset = 0f; startedAt = Time.time; playing = clip != null; }
        public void Stop() { playing = false; offset = 0f; }
        void OnEnable() { if (playOnAwake) Play(); }
    }
}
