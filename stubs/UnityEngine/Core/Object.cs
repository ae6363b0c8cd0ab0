// Stand-in for UnityEngine.Object (Unity engine): names, ids, Destroy, Instantiate, Find and Unity's null rules.
using System.Collections.Generic;

#pragma warning disable 660, 661 // == has Unity's meaning; Equals stays reference equality

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        internal readonly int m_InstanceID = ++nextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_Name;

        internal virtual void SetName(string value)
        {
            m_Name = value ?? "";
        }

        public int GetInstanceID() => m_InstanceID;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object counts as null, as in Unity.
        internal static bool IsNull(Object o) => o is null || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        // Destroy takes effect at the end of the frame (t seconds of game time later).
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        // Marks the object's root: scene loads keep it.
        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t?.m_Parent is not null)
            {
                t = t.m_Parent;
            }
            if (t is not null)
            {
                t.m_GameObject.dontDestroyOnLoad = true;
            }
        }

        // A copy at the original's world pose; with a parent, at its local pose under that parent
        // (or at its world pose when instantiateInWorldSpace); or at the pose given.
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, true, false, default, default);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // Live objects of active scene objects (no assets, nothing inactive).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            Engine.FindAll(typeof(T), list);
            return list.ToArray();
        }
    }
}
