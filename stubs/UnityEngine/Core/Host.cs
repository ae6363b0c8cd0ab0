// Stand-in for the Unity player itself: the frame loop and the player's finger and eyes (input, click, drag, show, where).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static string resourcesDir;

        public static TextWriter Output { get; set; } = Console.Out;

        // Set by Application.Quit().
        public static bool Quit { get; set; }

        // Where Resources.Load looks: set, or the "Resources" folder next to the program.
        public static string ResourcesDir
        {
            get => resourcesDir ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            set => resourcesDir = value;
        }

        // Runs each frame after the coroutines (tweens tick here).
        internal static event Action AfterCoroutines;

        // Runs on Reset, for the stand-ins that keep global state.
        internal static event Action Resetting;

        // Fresh engine state: no objects, time 0, PlayerPrefs and persistentDataPath from dataDir.
        public static void Reset(string dataDir, int seed = 0, int width = 1370, int height = 768)
        {
            Engine.Clear();
            Time.Reset();
            Input.Reset();
            Quit = false;
            Screen.width = width;
            Screen.height = height;
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            Application.systemLanguage = SystemLanguage.English;
            PlayerPrefs.Load(Application.persistentDataPath);
            Random.InitState(seed);
            Resources.Reset();
            Resetting?.Invoke();
        }

        // The scene loads at the start of the next frame, as in Unity: this runs that frame.
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Frame();
        }

        // One frame: a pending scene load → Start → FixedUpdate and physics → Update → Invoke →
        // coroutines → tweens → LateUpdate → end of frame (WaitForEndOfFrame, due Destroys).
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            Engine.Call(SceneManager.LoadPending);
            Engine.RunStarts();
            if (Time.fixedDeltaTime > 0f)
            {
                Engine.RunUpdates(0);
                Engine.Call(() => Physics2D.Step(Time.fixedDeltaTime));
            }
            Engine.RunUpdates(1);
            Engine.RunInvokes();
            Engine.RunCoroutines(false);
            if (AfterCoroutines != null)
            {
                foreach (Action a in AfterCoroutines.GetInvocationList())
                {
                    Engine.Call(a);
                }
            }
            Engine.RunUpdates(2);
            Engine.RunCoroutines(true);
            Engine.RunDestroys();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++)
            {
                Frame();
            }
        }

        // Seconds at 30 frames a second, whatever Time.timeScale is.
        public static void Wait(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / Time.FrameStep - 1e-4));
        }

        // Each input call below runs one frame with that input.
        public static void TouchDown(float x, float y)
        {
            Input.TouchDown(new Vector2(x, y));
            Frame();
        }

        public static void TouchMove(float x, float y)
        {
            Input.TouchMove(new Vector2(x, y));
            Frame();
        }

        // canceled: the system ends the touch instead of the finger (TouchPhase.Canceled).
        public static void TouchUp(bool canceled = false)
        {
            Input.TouchUp(canceled);
            Frame();
        }

        // A key down for one frame; it is released at the start of the next one.
        public static void Key(string name)
        {
            KeyDown(name);
            KeyCode key;
            if (ParseKey(name, out key))
            {
                Input.Key(key, false);
            }
        }

        public static void KeyDown(string name)
        {
            KeyInput(name, true);
        }

        public static void KeyUp(string name)
        {
            KeyInput(name, false);
        }

        static void KeyInput(string name, bool pressed)
        {
            KeyCode key;
            if (!ParseKey(name, out key))
            {
                Output.WriteLine("key: unknown key " + name);
                return;
            }
            Input.Key(key, pressed);
            Frame();
        }

        static bool ParseKey(string name, out KeyCode key)
        {
            return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }

        // The active object whose path from its root ends with path; else null and why.
        static GameObject Target(string path, out string why)
        {
            path = path.Trim('/');
            var found = new List<GameObject>();
            bool inactive = false;
            foreach (var go in Engine.SceneObjects(true))
            {
                var p = go.Path;
                if (p == path || p.EndsWith("/" + path))
                {
                    if (go.m_ActiveInHierarchy)
                    {
                        found.Add(go);
                    }
                    else
                    {
                        inactive = true;
                    }
                }
            }
            if (found.Count > 1)
            {
                var exact = found.FindAll(go => go.Path == path);
                if (exact.Count == 1)
                {
                    found = exact;
                }
            }
            why = found.Count == 1 ? null
                : found.Count > 1 ? path + " is ambiguous: " + string.Join(", ", found.ConvertAll(go => go.Path))
                : inactive ? path + " is inactive" : path + " not found";
            return found.Count == 1 ? found[0] : null;
        }

        // Presses the object's Button (if enabled and interactable) and its IPointerClickHandlers; then one frame.
        public static void Click(string path)
        {
            string why;
            var go = Target(path, out why);
            if (go == null)
            {
                Output.WriteLine("click: " + why);
                return;
            }
            var button = go.GetComponent<Button>();
            if (button != null && !(button.enabled && button.interactable))
            {
                Output.WriteLine("click: " + path + " is a button that is off");
            }
            else if (button != null)
            {
                Engine.Call(() => button.onClick.Invoke());
            }
            var handlers = Array.FindAll(go.GetComponents<IPointerClickHandler>(), h => !(h is Button));
            foreach (var handler in handlers)
            {
                Engine.Call(() => handler.OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            if (button == null && handlers.Length == 0)
            {
                Output.WriteLine("click: " + path + " has no button or click handler");
            }
            Frame();
        }

        // Begin-drag, drag by dx pixels in five steps (a frame after each), end-drag, one frame; sent
        // to the object or, as Unity's event system does, to its nearest ancestor that handles drags.
        public static void Drag(string path, float dx)
        {
            string why;
            var go = Target(path, out why);
            if (go == null)
            {
                Output.WriteLine("drag: " + why);
                return;
            }
            var t = go.m_Transform;
            while (t is not null && t.m_GameObject.GetComponent<IDragHandler>() == null && t.m_GameObject.GetComponent<IBeginDragHandler>() == null)
            {
                t = t.m_Parent;
            }
            if (t is null)
            {
                Output.WriteLine("drag: " + path + " has no drag handler");
                return;
            }
            var target = t.m_GameObject;
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var ev = new PointerEventData(EventSystem.current) { position = start, pressPosition = start, delta = Vector2.zero };
            foreach (var h in target.GetComponents<IBeginDragHandler>())
            {
                Engine.Call(() => h.OnBeginDrag(ev));
            }
            const int steps = 5;
            for (int i = 1; i <= steps; i++)
            {
                ev.delta = new Vector2(dx / steps, 0f);
                ev.position = start + new Vector2(dx * i / steps, 0f);
                foreach (var h in target.GetComponents<IDragHandler>())
                {
                    Engine.Call(() => h.OnDrag(ev));
                }
                Frame();
            }
            ev.delta = Vector2.zero;
            foreach (var h in target.GetComponents<IEndDragHandler>())
            {
                Engine.Call(() => h.OnEndDrag(ev));
            }
            Frame();
        }

        // Every active object's path, with "text" for an enabled Text and [button] / [button off].
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var go in Engine.SceneObjects(false))
            {
                sb.Append(go.Path);
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled)
                {
                    sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
                }
                var button = go.GetComponent<Button>();
                if (button != null)
                {
                    sb.Append(button.enabled && button.interactable ? " [button]" : " [button off]");
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        // "X Y": the screen pixel of the object's world position, through Camera.main.
        public static string Where(string path)
        {
            string why;
            var go = Target(path, out why);
            if (go == null)
            {
                return "where: " + why;
            }
            var cam = Camera.main;
            if (cam == null)
            {
                return "where: no main camera";
            }
            var p = cam.WorldToScreenPoint(go.m_Transform.position);
            return (int)Math.Round(p.x) + " " + (int)Math.Round(p.y);
        }
    }
}
