// Stand-in for UnityEngine.GameObject (Unity engine): components, activation and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine.GameObject. Each object keeps its components in a list that starts with
    /// its Transform, tracks whether it is active on its own and within its hierarchy, and walks
    /// the transform tree for component lookup, SendMessage and Find. Template (asset) objects stay
    /// outside the scene and its registry.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy;
        internal bool isAsset;        // a template (or part of one): outside every scene, never wakes
        internal bool m_Destroying;
        internal bool inRoots;
        internal bool dontDestroyOnLoad;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        // A new object: a scene root, or an asset (template) root; with a RectTransform when rect.
        internal GameObject(string name, bool rect, bool asset = false)
        {
            m_Name = name ?? "";
            isAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Transform.m_Awoken = !asset;
            components.Add(m_Transform);
            if (!asset)
            {
                Engine.Register(m_Transform);
                SyncRoot();
                m_ActiveInHierarchy = true;
            }
        }

        // An inactive "asset" object outside every scene, for the prefab loader.
        internal static GameObject CreateTemplate(string name, bool rect = false) => new GameObject(name, rect, true);

        // The active state an Instantiate copy of this template starts with.
        internal bool templateActive
        {
            get => m_ActiveSelf;
            set => m_ActiveSelf = value;
        }

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        /// <summary>
        /// Any int is stored here. Unity instead reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted here, and null becomes "Untagged". Unity instead reports an error
        /// for a tag that is not defined in its tag manager.
        /// </summary>
        public string tag
        {
            get => m_Tag;
            set => m_Tag = value ?? "Untagged";
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => m_ActiveInHierarchy;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                m_ActiveSelf = value;
                RefreshActive();
            }
        }

        // Active for component lookups: the scene state, or the activeSelf chain inside a template.
        internal bool ActiveInTree
        {
            get
            {
                if (!isAsset)
                {
                    return m_ActiveInHierarchy;
                }
                var p = m_Transform.m_Parent;
                return m_ActiveSelf && (p is null || p.m_GameObject.ActiveInTree);
            }
        }

        // Recomputes activeInHierarchy down the tree: wakes components (Awake, OnEnable) on the way
        // up, OnDisable and stopped coroutines on the way down.
        internal void RefreshActive()
        {
            var p = m_Transform.m_Parent;
            bool now = !isAsset && !m_Destroying && !m_Destroyed && m_ActiveSelf && (p is null || p.m_GameObject.m_ActiveInHierarchy);
            if (now == m_ActiveInHierarchy)
            {
                return;
            }
            m_ActiveInHierarchy = now;
            foreach (var c in components.ToArray())
            {
                if (m_ActiveInHierarchy != now)
                {
                    break;
                }
                if (c.m_Destroyed)
                {
                    continue;
                }
                if (now && !c.m_Awoken)
                {
                    Engine.Wake(c);
                }
                else if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    if (!now)
                    {
                        Engine.StopCoroutines(mb, null);
                    }
                    if (mb.m_Enabled)
                    {
                        if (now)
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
            foreach (var child in m_Transform.children.ToArray())
            {
                child.m_GameObject.RefreshActive();
            }
        }

        // Moves this subtree into or out of the scene (registry membership follows).
        internal void SetAssetTree(bool asset)
        {
            if (isAsset != asset)
            {
                isAsset = asset;
                foreach (var c in components)
                {
                    if (asset)
                    {
                        Engine.Unregister(c);
                    }
                    else
                    {
                        Engine.Register(c);
                    }
                }
            }
            foreach (var child in m_Transform.children)
            {
                child.m_GameObject.SetAssetTree(asset);
            }
            SyncRoot();
        }

        // Scene roots are listed in Engine.roots.
        internal void SyncRoot()
        {
            bool should = m_Transform.m_Parent is null && !isAsset && !m_Destroyed;
            if (should != inRoots)
            {
                inRoots = should;
                if (should)
                {
                    Engine.roots.Add(this);
                }
                else
                {
                    Engine.roots.Remove(this);
                    dontDestroyOnLoad = false;
                }
            }
        }

        // This object's path from its root, names joined by '/'.
        internal string Path => m_Transform.m_Parent is null ? name : m_Transform.m_Parent.m_GameObject.Path + "/" + name;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType is null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add '" + componentType + "' to " + name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    return ReplaceTransform();
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t is not null && !t.IsAbstract && GetComponent(t) is null)
                    {
                        AddComponent(t);
                    }
                }
            }
            // No DisallowMultipleComponent check is made, so a second copy of such a component is
            // added. Unity refuses to add it.
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            components.Add(c);
            if (!isAsset)
            {
                Engine.Register(c);
            }
            Engine.Call(c.OnAddedInternal);
            if (m_ActiveInHierarchy && !c.m_Destroyed)
            {
                Engine.Wake(c);
            }
            return c;
        }

        // AddComponent<RectTransform>: the plain Transform gives way, keeping its place, TRS and children.
        RectTransform ReplaceTransform()
        {
            var old = m_Transform;
            var rt = new RectTransform { m_GameObject = this, m_Awoken = old.m_Awoken };
            rt.CopyFrom(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent is not null)
            {
                var siblings = old.m_Parent.children;
                siblings[siblings.FindIndex(s => ReferenceEquals(s, old))] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (var child in rt.children)
            {
                child.m_Parent = rt;
            }
            old.children.Clear();
            components[0] = rt;
            m_Transform = rt;
            if (!isAsset)
            {
                Engine.Unregister(old);
                Engine.Register(rt);
            }
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects (and so their children) are skipped
        // unless includeInactive.
        bool Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !ActiveInTree)
            {
                return false;
            }
            foreach (var c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (var child in m_Transform.children)
            {
                if (child.m_GameObject.Collect(list, includeInactive, firstOnly) && firstOnly)
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (includeInactive || t.m_GameObject.ActiveInTree)
                {
                    var c = t.m_GameObject.GetComponent<T>();
                    if (c is not null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        // The live scene roots (DontDestroyOnLoad ones included), in order.
        internal static IEnumerable<GameObject> SceneRoots() => Engine.roots.ToArray();

        // Calls the named method (taking value, or nothing) on each MonoBehaviour of this object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    var m = Engine.FindMethod(mb.GetType(), methodName, 1) ?? Engine.FindMethod(mb.GetType(), methodName, 0);
                    if (m != null)
                    {
                        received = true;
                        Engine.Call(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // An active scene object by name, or by a path "a/b" of names ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (var go in Engine.SceneObjects(false))
            {
                var t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && t is not null && t.name == parts[i])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 && (!fromRoot || t is null))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
