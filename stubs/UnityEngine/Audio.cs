// Stand-in for Unity's AudioSource and AudioListener, keeping play state only (engine, not rebuilt).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// <summary>
        /// Playback ends after clip.length seconds of unscaled time. Pitch, which changes the
        /// playing time in Unity, is not counted.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledD - startedAt < clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            startedAt = Time.unscaledD;
        }

        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}
