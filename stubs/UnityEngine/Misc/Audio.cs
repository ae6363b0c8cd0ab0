// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): no sound; playing logs "play <clip name>".
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Mute;

        private bool playing;
        private float startTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            playing = true;
            startTime = Time.time;
            Log(m_Clip);
        }

        /// <summary>
        /// volumeScale is ignored, so a scale of 0 still logs, while in Unity it scales the clip's
        /// loudness.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                Log(clip);
            }
        }

        public void Stop()
        {
            playing = false;
        }

        void Log(AudioClip c)
        {
            if (!m_Mute && m_Volume > 0f)
            {
                Debug.Log("play " + c.name);
            }
        }
    }
}
