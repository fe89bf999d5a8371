// Stand-in for UnityEngine's AudioSource: holds the clip and settings and whether it is playing. No sound is
// made, so a started clip plays until it is stopped.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        /// <summary>Whether the clip starts by itself when the source is enabled.</summary>
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get; private set; }

        /// <summary>Starts the clip; as in Unity, a disabled source or one on an inactive object does not play.</summary>
        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            isPlaying = true;
        }

        // Called by the frame loop when the source is enabled, as Unity starts a play-on-awake clip.
        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>Plays a clip once over whatever is playing; it does not change clip or isPlaying here.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }
}
