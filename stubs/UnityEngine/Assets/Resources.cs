// Stand-in for UnityEngine.Resources and ResourceRequest (Unity engine): loads the JSON/text files of the Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        // What a file becomes, in the order tried for one path.
        static readonly string[] Extensions = { ".prefab.json", ".asset.json", ".txt", ".csv", ".json", ".bytes" };

        // Loaded assets by file (a template stays the same object on every load), and file lookups.
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Null when no file fits the type, as Unity gives for art that is not here.
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var ext in Extensions)
            {
                var file = FindFile(path, ext);
                if (file == null)
                {
                    continue;
                }
                var obj = LoadFile(file, ext);
                if (systemTypeInstance.IsInstanceOfType(obj))
                {
                    return obj;
                }
                if (typeof(Component).IsAssignableFrom(systemTypeInstance) && obj is GameObject go)
                {
                    return go.GetComponent(systemTypeInstance);
                }
            }
            return null;
        }

        // Loads at once; the request is done when it is returned.
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path));
        }

        // Nothing is held that could be freed: a finished operation.
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new ResourceRequest(null);
        }

        // Fresh engine state (called by Host.Reset): no loaded assets or file lookups, no scene,
        // no social platform.
        internal static void Reset()
        {
            loaded.Clear();
            files.Clear();
            SceneManagement.SceneManager.Reset();
            Social.Active = null;
        }

        static Object LoadFile(string file, string ext)
        {
            Object obj;
            if (loaded.TryGetValue(file, out obj) && obj != null)
            {
                return obj;
            }
            var name = Path.GetFileName(file);
            name = name.Substring(0, name.Length - ext.Length);
            if (ext == ".prefab.json" || ext == ".asset.json")
            {
                JObject json;
                try
                {
                    json = JObject.Parse(File.ReadAllText(file));
                }
                catch (Exception e)
                {
                    throw new Exception("cannot read " + file + ": " + e.Message, e);
                }
                Action<Object> register = o => loaded[file] = o;
                return ext == ".prefab.json" ? AssetLoader.LoadPrefab(json, name, file, register) : AssetLoader.LoadAsset(json, name, file, register);
            }
            obj = new TextAsset(File.ReadAllBytes(file)) { name = name };
            loaded[file] = obj;
            return obj;
        }

        // Host.ResourcesDir/<path><ext>, each path segment matched ignoring case.
        static string FindFile(string path, string ext)
        {
            var key = path.ToLowerInvariant() + ext;
            string file;
            if (files.TryGetValue(key, out file))
            {
                return file;
            }
            var segments = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var dir = Host.ResourcesDir;
            for (int i = 0; dir != null && i < segments.Length - 1; i++)
            {
                dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], segments[i]);
            }
            if (dir != null && segments.Length > 0 && Directory.Exists(dir))
            {
                file = Match(Directory.GetFiles(dir), segments[segments.Length - 1] + ext);
            }
            files[key] = file;
            return file;
        }

        static string Match(string[] entries, string name)
        {
            return entries.FirstOrDefault(e => Path.GetFileName(e) == name)
                ?? entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object loadedAsset;

        internal ResourceRequest(Object asset)
        {
            loadedAsset = asset;
            SetDone();
        }

        public Object asset
        {
            get { return loadedAsset; }
        }
    }
}
