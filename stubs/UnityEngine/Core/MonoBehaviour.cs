// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script lifecycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Bound at Awake from the subclass's message methods (see Engine.Wake).
        internal Action m_Update, m_FixedUpdate, m_LateUpdate, m_OnEnable, m_OnDisable, m_OnDestroy;
        internal bool m_Started, m_StartQueued;

        // The first step runs at once; later steps run each frame after Update. Needs an active object;
        // it runs on while the behaviour is disabled (as in Unity) but stops when the object goes inactive.
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null), methodName);
        }

        // By name: the ones started with that method's name (as in Unity, not those started with an IEnumerator).
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, co => co.methodName == methodName);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, co => co == routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        // Calls the method after time seconds of game time (also while disabled or inactive).
        public void Invoke(string methodName, float time)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = m, due = Time.now + time });
        }
    }
}
