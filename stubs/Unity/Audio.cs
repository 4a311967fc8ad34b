// Stand-in for Unity's audio (UnityEngine: AudioSource, AudioClip): sources keep their play state over real time, nothing is heard. Plain replacement, not Unity's code.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        // A blank clip of lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    // Playing lasts the clip's length in unscaled time (for ever when looping), until Stop or Pause.
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float started, pausedAt = -1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled || pausedAt >= 0f)
                {
                    return false;
                }
                float now = Time.unscaledTime;
                return playing && clip != null && (loop || now - started < clip.length);
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            started = Time.unscaledTime;
            pausedAt = -1f;
        }

        public void Stop()
        {
            playing = false;
            pausedAt = -1f;
        }
    }
}
