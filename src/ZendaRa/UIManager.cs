/*
 * Makes the scene's UI views. A UIType is a view's name and prefab path, as ZendaRaData.uiConfig
 * lists them. Each view is made once per scene: its prefab is instantiated under the scene's root
 * Canvas and InitOnce runs; later requests return the same view until it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    public class UIType
    {
        public string Name { get; private set; }

        public string Path { get; private set; }

        public UIType(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }

    public class UIManager : Singleton<UIManager>
    {
        private Transform canvas;

        private Dictionary<string, BaseView> viewDictionary = new Dictionary<string, BaseView>();

        /// <summary>
        /// Runs when a scene starts: takes the scene's root Canvas (canvases inside characters or
        /// transitions have parents) and forgets the views of the scene before.
        /// </summary>
        public void Init()
        {
            canvas = null;
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
            {
                if (c.transform.parent == null)
                {
                    canvas = c.transform;
                    break;
                }
            }
            viewDictionary.Clear();
        }

        public UIType GetUIType(string name)
        {
            foreach (UIConfig config in ZendaRaData.Instance.uiConfig)
            {
                if (config.name == name)
                {
                    return new UIType(name, config.resoucePath);
                }
            }
            Debug.LogError("UI not configured: " + name);
            return null;
        }

        /// <summary>
        /// The view of a type, made if it does not exist or has been destroyed. A view made only to
        /// resume (initOnce false) is left for its OnResume to set up.
        /// </summary>
        public BaseView GetSingleUI(UIType uiType, bool initOnce = true)
        {
            BaseView view;
            if (viewDictionary.TryGetValue(uiType.Name, out view) && view != null)
            {
                return view;
            }
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(uiType.Path));
            obj.name = uiType.Name;
            obj.transform.SetParent(canvas, false);
            view = obj.GetComponent<BaseView>();
            viewDictionary[uiType.Name] = view;
            if (initOnce)
            {
                view.InitOnce();
            }
            return view;
        }
    }
}
