// Stand-in for Unity's asset importer: builds prefab templates and data assets from the plain JSON files in Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        // One load: the prefab root that "#path" references start from, and the field values that
        // are set once the whole tree exists.
        class Context
        {
            public GameObject Root;
            public string File;
            public readonly List<KeyValuePair<object, JObject>> Pending = new List<KeyValuePair<object, JObject>>();
        }

        const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // register gets the new object before its fields are set, so assets that refer to each
        // other load once.
        internal static GameObject LoadPrefab(JObject json, string name, string file, Action<Object> register)
        {
            var ctx = new Context { File = file };
            var root = GameObject.CreateTemplate((string)json["name"] ?? name);
            register(root);
            ctx.Root = root;
            BuildNode(root, json, ctx, true);
            foreach (var p in ctx.Pending)
            {
                Fill(p.Key, p.Value, ctx);
            }
            return root;
        }

        internal static Object LoadAsset(JObject json, string name, string file, Action<Object> register)
        {
            return CreateAsset(json, typeof(Object), new Context { File = file }, obj =>
            {
                obj.name = name;
                register(obj);
            });
        }

        // An asset object: the type named by "$type" (or the expected type), its fields from the rest.
        static Object CreateAsset(JObject json, Type expected, Context ctx, Action<Object> register = null)
        {
            var typeName = (string)json["$type"];
            var type = typeName == null ? expected : FindType(typeName, expected);
            if (type == null || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                throw new Exception("asset " + ctx.File + ": no asset type '" + (typeName ?? expected.Name) + "'");
            }
            var obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)New(type);
            register?.Invoke(obj);
            Fill(obj, json, ctx);
            return obj;
        }

        static readonly string[] NodeKeys = { "name", "layer", "tag", "active", "rect", "position", "localPosition", "rotation", "localRotation", "scale", "components", "children" };

        static void BuildNode(GameObject go, JObject node, Context ctx, bool isRoot)
        {
            foreach (var p in node.Properties().Where(p => !NodeKeys.Contains(p.Name)))
            {
                Debug.LogWarning(ctx.File + ": unknown key '" + p.Name + "' on " + go.name);
            }
            var comps = node["components"] as JObject;
            var types = comps == null ? new List<Type>() : comps.Properties().Select(p => ComponentType(p.Name, ctx)).ToList();
            bool rect = node["rect"] != null ? (bool)node["rect"] : types.Any(IsRectType) || go.transform.parent is RectTransform;
            if (rect && !(go.transform is RectTransform))
            {
                go.AddComponent<RectTransform>();
            }

            var layer = node["layer"];
            if (layer != null)
            {
                go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            }
            if (node["tag"] != null)
            {
                go.tag = (string)node["tag"];
            }
            bool active = node["active"] == null || (bool)node["active"];
            go.templateActive = active;
            if (!isRoot)
            {
                go.SetActive(active);
            }

            var t = go.transform;
            if (node["position"] != null)
            {
                t.position = (Vector3)Convert(node["position"], typeof(Vector3), ctx, null);
            }
            if (node["localPosition"] != null)
            {
                t.localPosition = (Vector3)Convert(node["localPosition"], typeof(Vector3), ctx, null);
            }
            if (node["rotation"] != null)
            {
                t.rotation = (Quaternion)Convert(node["rotation"], typeof(Quaternion), ctx, null);
            }
            if (node["localRotation"] != null)
            {
                t.localRotation = (Quaternion)Convert(node["localRotation"], typeof(Quaternion), ctx, null);
            }
            if (node["scale"] != null)
            {
                t.localScale = (Vector3)Convert(node["scale"], typeof(Vector3), ctx, null);
            }

            if (comps != null)
            {
                int i = 0;
                foreach (var p in comps.Properties())
                {
                    var type = types[i++];
                    var items = p.Value is JArray arr ? arr.ToList() : new List<JToken> { p.Value };
                    for (int k = 0; k < items.Count; k++)
                    {
                        // The transform is there already; a first component of a type that another
                        // one required is reused; "Type#2" and further array items add more.
                        Component c = null;
                        if (typeof(Transform).IsAssignableFrom(type) || (k == 0 && p.Name.IndexOf('#') < 0))
                        {
                            c = go.GetComponent(type);
                            if (c != null && c.GetType() != type && !(c is Transform))
                            {
                                c = null;
                            }
                        }
                        if (c == null)
                        {
                            c = go.AddComponent(type);
                        }
                        if (items[k] is JObject fields && fields.Count > 0)
                        {
                            ctx.Pending.Add(new KeyValuePair<object, JObject>(c, fields));
                        }
                    }
                }
            }

            if (node["children"] is JObject children)
            {
                foreach (var p in children.Properties())
                {
                    var child = go;
                    foreach (var name in p.Name.Split('/'))
                    {
                        var found = child.transform.Find(name);
                        child = found != null ? found.gameObject : NewChild(child, name);
                    }
                    BuildNode(child, (JObject)p.Value, ctx, false);
                }
            }
        }

        // A child made inside a template is an asset object too.
        static GameObject NewChild(GameObject parent, string name)
        {
            var go = GameObject.CreateTemplate(name);
            go.SetActive(true);
            if (parent.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static bool IsRectType(Type t)
        {
            return typeof(RectTransform).IsAssignableFrom(t) || t.Namespace == "UnityEngine.UI" || t.FullName == "UnityEngine.Canvas";
        }

        static Type ComponentType(string key, Context ctx)
        {
            int hash = key.IndexOf('#');
            var name = hash < 0 ? key : key.Substring(0, hash);
            var type = FindType(name, typeof(Component));
            if (type == null || type.IsAbstract)
            {
                throw new Exception("prefab " + ctx.File + ": no component type '" + name + "'");
            }
            return type;
        }

        // Sets the members named in json on target: a serialized field (public or [SerializeField],
        // base types included), else a public settable property.
        static void Fill(object target, JObject json, Context ctx)
        {
            var type = target.GetType();
            foreach (var p in json.Properties())
            {
                if (p.Name.StartsWith("$"))
                {
                    continue;
                }
                var f = FindField(type, p.Name);
                if (f != null)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, ctx, f.GetValue(target)));
                    continue;
                }
                // Unity's serialization only ever fills fields, but this stub falls back to a
                // public settable, non-indexed property of that name, declared on the type or a
                // base type, so a file can set values that a Unity asset could not store.
                var prop = PropertyOf(type, p.Name);
                if (prop != null)
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, ctx, null));
                    continue;
                }
                Debug.LogWarning(ctx.File + ": " + type.Name + " has no field '" + p.Name + "'");
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, InstanceAll);
                if (f != null && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    return f;
                }
            }
            return null;
        }

        static PropertyInfo PropertyOf(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var prop = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (prop != null && prop.CanWrite && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
                {
                    return prop;
                }
            }
            return null;
        }

        // The one value converter (prefab components and data assets): JSON token -> value of type.
        static object Convert(JToken tok, Type type, Context ctx, object existing)
        {
            if (tok == null || tok.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ObjectValue(tok, type, ctx);
            }
            if (type == typeof(string))
            {
                return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Formatting.None);
            }
            if (type.IsEnum)
            {
                return tok.Type == JTokenType.String ? Enum.Parse(type, ((string)tok).Replace('|', ','), true) : Enum.ToObject(type, (long)tok);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return tok.ToObject(type);
            }
            if (tok is JArray arr)
            {
                if (type.IsArray)
                {
                    var et = type.GetElementType();
                    var a = Array.CreateInstance(et, arr.Count);
                    for (int i = 0; i < arr.Count; i++)
                    {
                        a.SetValue(Convert(arr[i], et, ctx, null), i);
                    }
                    return a;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var et = type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var e in arr)
                    {
                        list.Add(Convert(e, et, ctx, null));
                    }
                    return list;
                }
                if (type.IsValueType)
                {
                    return FromNumbers(arr, type, ctx);
                }
            }
            // Unity's serializer stores no Dictionary field, but here a dictionary type skips this
            // branch and is handed whole to Newtonsoft's ToObject below, so it is filled from the
            // JSON object.
            if (tok is JObject obj && !typeof(IDictionary).IsAssignableFrom(type))
            {
                // Nested serializable class or struct: filled over what the field holds already, so
                // members the file leaves out keep their initial values.
                var t = obj["$type"] != null ? FindType((string)obj["$type"], type) ?? type : type;
                var target = existing != null && existing.GetType() == t ? existing : New(t);
                Fill(target, obj, ctx);
                return target;
            }
            return tok.ToObject(type);
        }

        // [x, y(, z, w)] for Vector2/3/4, [r, g, b(, a)] for Color, [x, y, w, h] for Rect, Euler
        // [x, y, z] for a Quaternion: the struct's constructor taking that many numbers.
        static object FromNumbers(JArray arr, Type type, Context ctx)
        {
            if (type == typeof(Quaternion) && arr.Count == 3)
            {
                return Quaternion.Euler((float)arr[0], (float)arr[1], (float)arr[2]);
            }
            foreach (var c in type.GetConstructors())
            {
                var ps = c.GetParameters();
                if (ps.Length == arr.Count && ps.All(p => p.ParameterType.IsPrimitive))
                {
                    return c.Invoke(ps.Select((p, i) => arr[i].ToObject(p.ParameterType)).ToArray());
                }
            }
            throw new Exception(ctx.File + ": " + type.Name + " cannot be made from " + arr.Count + " numbers");
        }

        // "#path/in/prefab" (or "#" for the root), "@Resources/path" or "@path", or an inline asset object.
        static object ObjectValue(JToken tok, Type type, Context ctx)
        {
            if (tok is JObject obj)
            {
                return CreateAsset(obj, type, ctx);
            }
            var s = (string)tok;
            if (!s.StartsWith("#"))
            {
                var path = s.StartsWith("@") ? s.Substring(1) : s;
                if (path.StartsWith("Resources/", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring("Resources/".Length);
                }
                return Resources.Load(path, type);
            }
            var t = ctx.Root == null ? null : s.Length == 1 ? ctx.Root.transform : ctx.Root.transform.Find(s.Substring(1));
            object found = null;
            if (t != null)
            {
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    found = t.gameObject;
                }
                else if (type.IsInstanceOfType(t))
                {
                    found = t;
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    found = t.GetComponent(type);
                }
            }
            if (found == null)
            {
                Debug.LogWarning(ctx.File + ": no " + type.Name + " at '" + s + "'");
            }
            return found;
        }

        static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Types by simple or full name in every loaded assembly (and the ones they reference),
        // preferring the game's namespaces over Unity's.
        static Dictionary<string, List<Type>> typeIndex;
        static int indexedAssemblies;

        internal static Type FindType(string name, Type baseType)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (typeIndex == null || assemblies.Length != indexedAssemblies)
            {
                BuildIndex();
            }
            List<Type> list;
            if (!typeIndex.TryGetValue(name, out list))
            {
                return null;
            }
            return list.Where(t => baseType.IsAssignableFrom(t)).OrderBy(t => t.FullName == name ? 0 : t.Namespace == null ? 1 : t.Namespace.StartsWith("ZendaRa") ? 2 : t.Namespace.StartsWith("UnityEngine") ? 3 : 4).FirstOrDefault();
        }

        static bool IsSystem(string name)
        {
            return name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("mscorlib") || name.StartsWith("netstandard") || name.StartsWith("Newtonsoft") || name.StartsWith("xunit");
        }

        static void BuildIndex()
        {
            // Assemblies referenced but not touched yet (the game's, before any of its types ran).
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            // As Unity's player loads the game's script assemblies, whatever the host references.
            foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(f => !IsSystem(System.IO.Path.GetFileName(f))))
            {
                try
                {
                    queue.Enqueue(Assembly.LoadFrom(file));
                }
                catch (Exception)
                {
                }
            }
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (!seen.Add(a.FullName) || IsSystem(a.GetName().Name))
                {
                    continue;
                }
                foreach (var r in a.GetReferencedAssemblies().Where(r => !IsSystem(r.Name) && !seen.Contains(r.FullName)))
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            typeIndex = new Dictionary<string, List<Type>>();
            foreach (var a in assemblies.Where(a => !a.IsDynamic && !IsSystem(a.GetName().Name)))
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var t in types.Where(t => !t.IsGenericTypeDefinition))
                {
                    foreach (var key in new[] { t.Name, t.FullName }.Distinct())
                    {
                        List<Type> list;
                        if (!typeIndex.TryGetValue(key, out list))
                        {
                            typeIndex[key] = list = new List<Type>();
                        }
                        list.Add(t);
                    }
                }
            }
            indexedAssemblies = assemblies.Length;
        }
    }
}
