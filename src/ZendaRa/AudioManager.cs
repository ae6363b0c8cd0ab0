/*
 * Plays the looping background music and the one-shot tones. Clips load once each from
 * Resources/Audio/Music/<MusicType> and Resources/Audio/Tone/<ToneType>. The music and sound
 * switches are kept in PlayerPrefs (on by default), and a switched-off channel plays nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    public class AudioManager : MonoBehaviour
    {
        const string KEY_MUSIC = "music_status";
        const string KEY_SOUND = "sound_status";

        public static AudioManager Instance;

        private AudioSource musicSource;
        private AudioSource toneSource;
        private Dictionary<string, AudioClip> clipDictionary = new Dictionary<string, AudioClip>();

        // The music asked for last; Max when none. It starts again when music is switched back on.
        private MusicType currentMusic = MusicType.Max;

        void Awake()
        {
            Instance = this;
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            toneSource = gameObject.AddComponent<AudioSource>();
        }

        public bool MusicStatus
        {
            get { return PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(KEY_MUSIC, value ? 1 : 0);
                if (!value)
                {
                    musicSource.Stop();
                }
                else if (currentMusic != MusicType.Max)
                {
                    PlayMusic(currentMusic);
                }
            }
        }

        public bool SoundStatus
        {
            get { return PlayerPrefs.GetInt(KEY_SOUND, 1) == 1; }
            set { PlayerPrefs.SetInt(KEY_SOUND, value ? 1 : 0); }
        }

        public void PlayMusic(MusicType type)
        {
            currentMusic = type;
            if (MusicStatus)
            {
                musicSource.clip = GetClip("Audio/Music/" + type);
                musicSource.Play();
            }
        }

        public void StopMusic()
        {
            currentMusic = MusicType.Max;
            musicSource.Stop();
        }

        public void PlayTone(ToneType type)
        {
            if (SoundStatus)
            {
                toneSource.PlayOneShot(GetClip("Audio/Tone/" + type));
            }
        }

        /// <summary>
        /// Plays one of the count tones that start at type, e.g. ReduceBlood1 or ReduceBlood2.
        /// </summary>
        public void PlayRandomTone(ToneType type, int count)
        {
            PlayTone(type + Random.Range(0, count));
        }

        AudioClip GetClip(string path)
        {
            AudioClip clip;
            if (!clipDictionary.TryGetValue(path, out clip))
            {
                clip = Resources.Load<AudioClip>(path);
                clipDictionary.Add(path, clip);
            }
            return clip;
        }
    }
}
