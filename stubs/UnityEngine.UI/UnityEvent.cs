// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Runtime listeners only (no persistent calls); they are not serialized, so a copy made by
    // Instantiate starts with none, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> listeners;

        protected void AddDelegate(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            if (listeners == null)
            {
                listeners = new List<Delegate>();
            }
            listeners.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            if (listeners != null)
            {
                listeners.Remove(call);
            }
        }

        public void RemoveAllListeners()
        {
            if (listeners != null)
            {
                listeners.Clear();
            }
        }

        // A snapshot, so listeners added or removed during Invoke take effect from the next call.
        protected Delegate[] Snapshot()
        {
            return listeners == null ? Array.Empty<Delegate>() : listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }

        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }
}
