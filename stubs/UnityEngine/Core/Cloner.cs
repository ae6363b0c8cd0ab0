// Stand-in for Unity's serialization as Instantiate uses it: which fields are serialized, and the deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Serialized fields, base class first: public or [SerializeField], not [NonSerialized],
        // static, readonly or const, of a type Unity serializes.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t is not null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                var level = new List<FieldInfo>();
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, true))
                    {
                        level.Add(f);
                    }
                }
                list.InsertRange(0, level);
            }
            return fieldCache[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            }
            // Interface and abstract field types are never serialized here, even under
            // [SerializeReference], which Unity serializes by reference.
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.ContainsGenericParameters
                || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return (t.IsValueType && IsUnityType(t)) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsUnityType(Type t)
        {
            return (t.Namespace ?? "").StartsWith("UnityEngine");
        }

        // Values copied as they are (no references inside to re-point).
        static bool IsPlain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && IsUnityType(t));
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), map, depth));
            }
        }

        // A deep copy of a serialized value; references to objects of the copied tree point to the copies.
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null value stays null in the copy here, whereas Unity's serializer turns a null
            // field of a serializable class, array or List into a new empty instance.
            if (v is null)
            {
                return null;
            }
            if (v is Object o)
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var t = v.GetType();
            if (IsPlain(t))
            {
                return v;
            }
            if (v is Array a)
            {
                var et = t.GetElementType();
                if (IsPlain(et))
                {
                    return a.Clone();
                }
                var r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                }
                return r;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in list)
                {
                    r.Add(Copy(e, map, depth + 1));
                }
                return r;
            }
            if (depth > 10)
            {
                // Unity's serialization depth limit.
                return t.IsValueType ? v : null;
            }
            var copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo is null)
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            // Build the copy outside the scene, so that nothing wakes before it is complete.
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(srcGo, map, pairs);
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map, 0);
                if (p.Key is Behaviour b)
                {
                    ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
                }
            }
            foreach (var p in pairs)
            {
                Engine.Call(p.Value.OnAddedInternal);
            }
            root.name = srcGo.name + "(Clone)";

            // Place it: at the original's world pose, or relative to the new parent, or at the pose given.
            var t = root.m_Transform;
            if (parent is null || worldStays)
            {
                t.m_LocalPosition = srcGo.m_Transform.position;
                t.m_LocalRotation = srcGo.m_Transform.rotation;
            }
            if (parent is not null)
            {
                t.SetParentCore(parent, worldStays);
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            if (parent is null || !parent.m_GameObject.isAsset)
            {
                root.SetAssetTree(false);
                root.RefreshActive();
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            go.m_Transform.CopyFrom(src.m_Transform);
            foreach (var c in src.components)
            {
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.m_GameObject = go;
                    go.components.Add(n);
                    map[c] = n;
                    pairs.Add(new KeyValuePair<Component, Component>(c, n));
                }
            }
            foreach (var child in src.m_Transform.children)
            {
                var cc = CloneTree(child.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.children.Add(cc.m_Transform);
            }
            return go;
        }
    }
}
