// Stand-in for Unity's player loop internals: the object registry, script lifecycle, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double due;
        }

        // A subclass's message methods, found once per type.
        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();   // live scene roots, in order
        static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
        static readonly Dictionary<Type, List<List<Component>>> matching = new Dictionary<Type, List<List<Component>>>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();   // awake ones, in wake order
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Fresh state: every live scene object counts as destroyed, nothing is called.
        internal static void Clear()
        {
            // As the player quits: the live objects get OnDisable and OnDestroy first.
            foreach (var root in roots.ToArray())
            {
                Call(() => DestroyNow(root));
            }
            foreach (var go in SceneObjects(true))
            {
                go.m_Destroyed = true;
                foreach (var c in go.components)
                {
                    c.m_Destroyed = true;
                }
            }
            roots.Clear();
            byType.Clear();
            matching.Clear();
            behaviours.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
        }

        internal static void Call(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // ---- registry ----

        internal static void Register(Component c)
        {
            List<Component> list;
            if (!byType.TryGetValue(c.GetType(), out list))
            {
                byType[c.GetType()] = list = new List<Component>();
                matching.Clear();
            }
            list.Add(c);
        }

        internal static void Unregister(Component c)
        {
            List<Component> list;
            if (byType.TryGetValue(c.GetType(), out list))
            {
                list.Remove(c);
            }
        }

        // Scene objects depth first from the roots (scene ones before DontDestroyOnLoad ones);
        // only active ones unless includeInactive.
        internal static List<GameObject> SceneObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (bool ddol in new[] { false, true })
            {
                foreach (var root in roots)
                {
                    if (root.dontDestroyOnLoad == ddol)
                    {
                        AddTree(root, list, includeInactive);
                    }
                }
            }
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list, bool includeInactive)
        {
            if (includeInactive || go.m_ActiveInHierarchy)
            {
                list.Add(go);
                foreach (var child in go.m_Transform.children)
                {
                    AddTree(child.m_GameObject, list, includeInactive);
                }
            }
        }

        // Components of active scene objects, by type (through the per-type registry).
        internal static void FindAll<T>(Type type, List<T> into) where T : Object
        {
            List<List<Component>> lists;
            if (!matching.TryGetValue(type, out lists))
            {
                matching[type] = lists = new List<List<Component>>();
                foreach (var pair in byType)
                {
                    if (type.IsAssignableFrom(pair.Key))
                    {
                        lists.Add(pair.Value);
                    }
                }
            }
            foreach (var list in lists)
            {
                foreach (var c in list)
                {
                    if (!c.m_Destroyed && c.m_GameObject.m_ActiveInHierarchy)
                    {
                        into.Add((T)(Object)c);
                    }
                }
            }
        }

        // ---- lifecycle ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (var t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        static Messages MessagesOf(Type type)
        {
            Messages m;
            if (!messages.TryGetValue(type, out m))
            {
                messages[type] = m = new Messages
                {
                    Awake = FindMethod(type, "Awake", 0),
                    OnEnable = FindMethod(type, "OnEnable", 0),
                    Start = FindMethod(type, "Start", 0),
                    Update = FindMethod(type, "Update", 0),
                    FixedUpdate = FindMethod(type, "FixedUpdate", 0),
                    LateUpdate = FindMethod(type, "LateUpdate", 0),
                    OnDisable = FindMethod(type, "OnDisable", 0),
                    OnDestroy = FindMethod(type, "OnDestroy", 0),
                };
            }
            return m;
        }

        static Action Bind(MonoBehaviour mb, MethodInfo m)
            => m == null || m.ReturnType != typeof(void) ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);

        // Awake, then OnEnable if enabled; the first time its object is active in the scene.
        internal static void Wake(Component c)
        {
            c.m_Awoken = true;
            var mb = c as MonoBehaviour;
            if (mb is null)
            {
                return;
            }
            var m = MessagesOf(mb.GetType());
            mb.m_Update = Bind(mb, m.Update);
            mb.m_FixedUpdate = Bind(mb, m.FixedUpdate);
            mb.m_LateUpdate = Bind(mb, m.LateUpdate);
            mb.m_OnEnable = Bind(mb, m.OnEnable);
            mb.m_OnDisable = Bind(mb, m.OnDisable);
            mb.m_OnDestroy = Bind(mb, m.OnDestroy);
            behaviours.Add(mb);
            var awake = Bind(mb, m.Awake);
            if (awake != null)
            {
                Call(awake);
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.m_ActiveInHierarchy)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.m_OnEnable != null)
            {
                Call(mb.m_OnEnable);
            }
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                startQueue.Add(mb);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.m_OnDisable != null)
            {
                Call(mb.m_OnDisable);
            }
        }

        // Start for every behaviour enabled since, including ones that those Starts enable.
        internal static void RunStarts()
        {
            for (int round = 0; startQueue.Count > 0 && round < 100; round++)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    var start = MessagesOf(mb.GetType()).Start;
                    if (start != null && Call(start, mb, null) is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        // 0: FixedUpdate, 1: Update, 2: LateUpdate, on started, enabled behaviours of active objects.
        internal static void RunUpdates(int which)
        {
            foreach (var mb in behaviours.ToArray())
            {
                var a = which == 0 ? mb.m_FixedUpdate : which == 1 ? mb.m_Update : mb.m_LateUpdate;
                if (a != null && mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.m_ActiveInHierarchy)
                {
                    Call(a);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine is null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.m_Destroyed || !owner.m_GameObject.m_ActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && (which == null || which(co)))
                {
                    co.done = true;
                }
            }
        }

        // Runs the coroutine until its next yield; a yielded IEnumerator runs nested at once and the
        // outer one goes on when it ends.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack[co.stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    co.done = co.stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Add(nested);
                    continue;
                }
                co.wait = y;
                co.frame = Time.frameCount;
                co.atEndOfFrame = inEndOfFrame;
                if (y is WaitForSeconds w)
                {
                    co.until = Time.now + w.seconds;
                }
                return;
            }
        }

        static bool inEndOfFrame;

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame)
            {
                return endOfFrame && !(co.atEndOfFrame && co.frame == Time.frameCount);
            }
            if (endOfFrame || co.frame >= Time.frameCount)
            {
                return false;
            }
            switch (co.wait)
            {
                case WaitForSeconds _:
                    return Time.now + 1e-6 >= co.until;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        // One pass over the coroutines that were running before it began.
        internal static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var co = coroutines[i];
                if (co.done)
                {
                    continue;
                }
                if (co.owner.m_Destroyed || !co.owner.m_GameObject.m_ActiveInHierarchy)
                {
                    co.done = true;
                }
                else if (Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(co => co.done);
        }

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.m_Destroyed)
                {
                    invokes.Remove(inv);
                }
                else if (Time.now + 1e-6 >= inv.due && invokes.Remove(inv))
                {
                    Call(inv.method, inv.owner, null);
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + t));

        // The end of the frame: every Destroy that is due (and those that their OnDestroy asks for).
        internal static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = destroyQueue.FindAll(p => p.Value <= Time.now + 1e-6);
                if (due.Count == 0)
                {
                    break;
                }
                destroyQueue.RemoveAll(p => p.Value <= Time.now + 1e-6);
                foreach (var p in due)
                {
                    DestroyNow(p.Key);
                }
            }
            behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        // OnDisable down the tree, then OnDestroy on every component, then the tree is gone.
        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying)
            {
                return;
            }
            var tree = new List<GameObject>();
            AddTree(go, tree, true);
            foreach (var g in tree)
            {
                g.m_Destroying = true;
            }
            go.RefreshActive();
            foreach (var g in tree)
            {
                foreach (var c in g.components.ToArray())
                {
                    if (!c.m_Destroyed)
                    {
                        Dispose(c);
                    }
                }
            }
            var parent = go.m_Transform.m_Parent;
            if (parent is not null)
            {
                parent.children.Remove(go.m_Transform);
            }
            foreach (var g in tree)
            {
                g.m_Destroyed = true;
                g.SyncRoot();
                foreach (var c in g.components)
                {
                    if (!g.isAsset)
                    {
                        Unregister(c);
                    }
                    c.m_Destroyed = true;
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            var go = c.m_GameObject;
            if (go is null)
            {
                c.m_Destroyed = true;
                return;
            }
            if (c is MonoBehaviour mb && mb.m_Awoken && mb.m_Enabled && go.m_ActiveInHierarchy)
            {
                Disable(mb);
            }
            Dispose(c);
            go.components.Remove(c);
            if (!go.isAsset)
            {
                Unregister(c);
            }
            c.m_Destroyed = true;
        }

        static void Dispose(Component c)
        {
            if (c is MonoBehaviour mb && mb.m_Awoken)
            {
                StopCoroutines(mb, null);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                if (mb.m_OnDestroy != null)
                {
                    Call(mb.m_OnDestroy);
                }
            }
            Call(c.OnDestroyInternal);
        }
    }
}
