// Stand-in for UnityEngine.SceneManagement.SceneManager and Scene (Unity engine): scenes are the prefabs Resources/Scenes/<name>.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string sceneName)
        {
            name = sceneName;
        }

        public string name { get; private set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // As in Unity, the scene changes at the start of the next frame (Host.Frame calls LoadPending).
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void Reset()
        {
            active = new Scene();
            pending = null;
        }

        // Destroys the scene's roots but the DontDestroyOnLoad ones, then makes each child of the
        // template Scenes/<name> a scene root (its own name, no "(Clone)"). The template is copied
        // whole, so references between its roots point into the new scene.
        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            var sceneName = pending;
            pending = null;
            var template = Resources.Load<GameObject>("Scenes/" + sceneName);
            if (template == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no Scenes/" + sceneName + " in Resources");
                return;
            }
            foreach (var root in GameObject.SceneRoots().ToList())
            {
                if (!root.dontDestroyOnLoad)
                {
                    Object.DestroyImmediate(root);
                }
            }
            active = new Scene(sceneName);

            // An inactive copy wakes nothing; its children wake as they become active roots.
            bool templateActive = template.templateActive;
            template.templateActive = false;
            var copy = Object.Instantiate(template);
            template.templateActive = templateActive;
            var roots = new List<KeyValuePair<GameObject, bool>>();
            foreach (Transform child in copy.transform.Cast<Transform>().ToList())
            {
                roots.Add(new KeyValuePair<GameObject, bool>(child.gameObject, child.gameObject.activeSelf));
                child.gameObject.SetActive(false);
                child.SetParent(null, false);
            }
            Object.DestroyImmediate(copy);
            foreach (var root in roots)
            {
                root.Key.SetActive(root.Value);
            }
        }
    }
}
