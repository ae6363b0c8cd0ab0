// Stand-in for UnityEngine.Component and Behaviour (Unity engine).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only a few lookups are given here: Unity's Component also has tag, CompareTag,
    /// GetComponents, TryGetComponent and SendMessage, which this stub lacks.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.transform;

        internal override string GetName() => m_GameObject is null ? m_Name : m_GameObject.name;

        internal override void SetName(string value)
        {
            if (m_GameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        // Hooks for stand-in components: once attached (for a clone, after its fields are copied),
        // and when destroyed (with its object or alone).
        internal virtual void OnAddedInternal()
        {
        }

        internal virtual void OnDestroyInternal()
        {
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // OnEnable/OnDisable run when the state changes on an awake behaviour of an active object.
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_Awoken && !m_Destroyed && m_GameObject.m_ActiveInHierarchy)
                {
                    if (value)
                    {
                        Engine.Enable(mb);
                    }
                    else
                    {
                        Engine.Disable(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject is not null && m_GameObject.m_ActiveInHierarchy;
    }
}
