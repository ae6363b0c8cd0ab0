// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine): finger 0, mouse and keys, fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// Carries only fingerId, position and phase; Unity's Touch also has deltaPosition, deltaTime,
    /// tapCount, pressure and more.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    // Unity's key codes (values as Unity numbers them).
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        F = 102,
        I = 105
    }

    public class Input
    {
        /// <summary>
        /// Holds at most one touch, as finger 0 (fingerId is never set); Unity reports a separate
        /// Touch for each finger on the screen.
        /// </summary>
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Action> pending = new List<Action>();
        static Vector3 mouse;

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        // The mouse follows finger 0.
        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        /// <summary>
        /// Only button 0 answers, and only through finger 0; in Unity, buttons 1 and 2 (right and
        /// middle) can also be true.
        /// </summary>
        static bool Finger(int button, Predicate<TouchPhase> phase)
        {
            return button == 0 && touches.Count > 0 && phase(touches[0].phase);
        }

        public static bool GetMouseButton(int button)
        {
            return Finger(button, p => p != TouchPhase.Ended && p != TouchPhase.Canceled);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Finger(button, p => p == TouchPhase.Began);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        // Host input, applied at the start of the next frame.
        internal static void TouchDown(Vector2 p)
        {
            pending.Add(() => SetFinger(new Touch { position = p, phase = TouchPhase.Began }));
        }

        internal static void TouchMove(Vector2 p)
        {
            pending.Add(() =>
            {
                if (touches.Count > 0)
                {
                    SetFinger(new Touch { position = p, phase = TouchPhase.Moved });
                }
            });
        }

        internal static void TouchUp(bool canceled)
        {
            pending.Add(() =>
            {
                if (touches.Count > 0)
                {
                    var t = touches[0];
                    t.phase = canceled ? TouchPhase.Canceled : TouchPhase.Ended;
                    touches[0] = t;
                }
            });
        }

        internal static void Key(KeyCode key, bool pressed)
        {
            pending.Add(() =>
            {
                if (pressed && held.Add(key))
                {
                    down.Add(key);
                }
                else if (!pressed && held.Remove(key))
                {
                    up.Add(key);
                }
            });
        }

        static void SetFinger(Touch t)
        {
            touches.Clear();
            touches.Add(t);
            mouse = new Vector3(t.position.x, t.position.y, 0f);
        }

        // A phase lasts one frame: Began and Moved become Stationary, an Ended touch is gone.
        internal static void BeginFrame()
        {
            if (touches.Count > 0)
            {
                var t = touches[0];
                touches.Clear();
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                {
                    t.phase = TouchPhase.Stationary;
                    touches.Add(t);
                }
            }
            down.Clear();
            up.Clear();
            var actions = pending.ToArray();
            pending.Clear();
            foreach (var a in actions)
            {
                a();
            }
        }

        internal static void Reset()
        {
            touches.Clear();
            held.Clear();
            down.Clear();
            up.Clear();
            pending.Clear();
            mouse = Vector3.zero;
        }
    }
}
