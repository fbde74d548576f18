// Stand-in for the Unity engine (UnityEngine): audio clips and sources holding their settings and play state; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        // True after Play (or PlayOneShot) until Stop or Pause.
        public bool isPlaying { get; private set; }

        public void Play() { time = 0f; isPlaying = true; }
        public void Stop() { time = 0f; isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { isPlaying = true; }
    }
}
