// Stand-in for UnityEngine.ParticleSystem (Unity engine): keeps its play state; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;
        private bool paused;

        // withChildren: the call also reaches every ParticleSystem below, as in Unity.
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = true;
                ps.paused = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
                ps.paused = false;
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
