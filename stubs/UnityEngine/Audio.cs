// Stand-in for Unity's audio, play state only: no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;

        private bool playing;
        private bool paused;
        private float playedBefore;
        private float resumedAt;

        // A clip that does not loop stops once its length has played.
        public bool isPlaying
        {
            get { return playing && !paused && (loop || clip == null || Played < clip.length); }
        }

        private float Played
        {
            // Play time here follows real time and ignores pitch, whereas in Unity a higher pitch
            // plays the clip faster, so a non-looping clip ends sooner.
            get { return playedBefore + Time.realtimeSinceStartup - resumedAt; }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            playedBefore = 0f;
            resumedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!playing || paused)
                return;

            playedBefore = Played;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused)
                return;

            paused = false;
            resumedAt = Time.realtimeSinceStartup;
        }
    }
}
