// Stand-in for Unity's AudioSource: which clip plays and its settings, no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        float playStart;
        bool playing;

        public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - playStart < clip.length);
        public void Play() { playing = true; playStart = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; }
        /// <summary>
        /// PlayOneShot does nothing in this stub, while Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
