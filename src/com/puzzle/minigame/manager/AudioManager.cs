using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.tools;
using UnityEngine;

namespace com.puzzle.minigame.manager
{
    /// <summary>
    /// Plays the sound effects by clip name and the background music. The two switches live in
    /// Model&lt;GameSetting&gt;, so they are saved with the game settings.
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        /// <summary>
        /// Clips are read from Resources/sounds/&lt;name&gt;.
        /// </summary>
        public const string SoundsPath = "sounds/";
        /// <summary>
        /// The background music clip, looped while music is on.
        /// </summary>
        public const string MusicClipName = "Bgm_Main";

        private AudioSource _effectSource;
        private AudioSource _musicSource;

        /// <summary>
        /// Sound effect switch.
        /// </summary>
        public bool UseSounds
        {
            get
            {
                return Model<GameSetting>.Instance.UseSounds;
            }
            set
            {
                Model<GameSetting>.Instance.UseSounds = value;
                if (!value && null != _effectSource)
                {
                    _effectSource.Stop();
                }
                SaveSetting();
            }
        }

        /// <summary>
        /// Background music switch; the music starts or stops at once.
        /// </summary>
        public bool UseMusic
        {
            get
            {
                return Model<GameSetting>.Instance.UseMusic;
            }
            set
            {
                Model<GameSetting>.Instance.UseMusic = value;
                UpdateMusic();
                SaveSetting();
            }
        }

        protected override void Init()
        {
        }

        protected override void DisInit()
        {
        }

        /// <summary>
        /// Creates the effect and music sources and starts the music if it is on.
        /// </summary>
        public void InitAudio()
        {
            if (null == _effectSource)
            {
                _effectSource = gameObject.AddComponent<AudioSource>();
                _effectSource.playOnAwake = false;
                _effectSource.loop = false;
            }
            if (null == _musicSource)
            {
                _musicSource = gameObject.AddComponent<AudioSource>();
                _musicSource.playOnAwake = false;
                _musicSource.loop = true;
                _musicSource.clip = LoadClip(MusicClipName);
            }
            UpdateMusic();
        }

        /// <summary>
        /// Plays the effect clip of that name when sounds are on. With interrupt the clip replaces
        /// the effect playing; otherwise it plays over it.
        /// </summary>
        public void PlayEffectMusic(string clipName, bool interrupt)
        {
            if (!UseSounds || string.IsNullOrEmpty(clipName))
            {
                return;
            }
            if (null == _effectSource)
            {
                InitAudio();
            }

            AudioClip clip = LoadClip(clipName);
            if (null == clip)
            {
                Debug.Log("[AudioManager] no clip " + SoundsPath + clipName);
                return;
            }

            if (interrupt)
            {
                _effectSource.Stop();
                _effectSource.clip = clip;
                _effectSource.Play();
            }
            else
            {
                _effectSource.PlayOneShot(clip);
            }
        }

        private void Update()
        {
            // The settings may be loaded (or changed) after InitAudio; the music follows them.
            UpdateMusic();
        }

        private void UpdateMusic()
        {
            if (null == _musicSource || null == _musicSource.clip)
            {
                return;
            }
            if (UseMusic && !_musicSource.isPlaying)
            {
                _musicSource.Play();
            }
            else if (!UseMusic && _musicSource.isPlaying)
            {
                _musicSource.Stop();
            }
        }

        private static AudioClip LoadClip(string clipName)
        {
            return Resources.Load<AudioClip>(SoundsPath + clipName);
        }

        private static void SaveSetting()
        {
            // Before the saved data is loaded, writing would replace it with the defaults.
            if (CSVTools.isReady)
            {
                MonoSingleton<CSVTools>.instance.WriteFile();
            }
        }
    }
}
