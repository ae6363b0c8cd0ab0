// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController and Animation (Unity engine); no clips, 1 s placeholder states.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string name;
        internal float time;

        public float normalizedTime { get { return time; } }

        // "on" matches the state "on", also given with its layer as "Base Layer.on".
        public bool IsName(string name)
        {
            if (this.name == null || name == null)
            {
                return false;
            }
            return name == this.name || name.EndsWith("." + this.name);
        }
    }

    // Each layer plays the state last asked for; its normalizedTime grows with game time (times
    // speed) over a placeholder clip length of 1 s since that Play, worked out when asked.
    public class Animator : Behaviour
    {
        internal const float PlaceholderLength = 1f;

        class LayerState
        {
            public string name;
            public float progress;
            public float since;
        }

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;

        private Dictionary<int, LayerState> layers;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }

        // layer -1 means the first layer. Asking again for the state that plays goes on with it,
        // unless a normalizedTime is given (Unity's rule).
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layers == null)
            {
                layers = new Dictionary<int, LayerState>();
            }
            LayerState state;
            int key = layer < 0 ? 0 : layer;
            if (!layers.TryGetValue(key, out state))
            {
                layers[key] = state = new LayerState();
            }
            else if (float.IsNegativeInfinity(normalizedTime) && state.name == stateName)
            {
                return;
            }
            state.name = stateName;
            state.progress = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
            state.since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState state = null;
            if (layers != null)
            {
                layers.TryGetValue(layerIndex, out state);
            }
            return state == null ? new AnimatorStateInfo() : new AnimatorStateInfo { name = state.name, time = Progress(state) };
        }

        float Progress(LayerState state)
        {
            return state.progress + (Time.time - state.since) * m_Speed / PlaceholderLength;
        }
    }

    // Legacy animation component: src only declares a field of this type.
    public class Animation : Behaviour { }
}
