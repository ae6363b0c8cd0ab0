// Stand-in for Unity's coroutine types (Unity engine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation, CustomYieldInstruction.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Scaled game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;  // the name it was started by; null when started with an IEnumerator
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal object wait;
        internal double until;       // WaitForSeconds: the game time to resume at
        internal int frame;          // the frame of the last yield
        internal bool atEndOfFrame;  // that yield happened in the end-of-frame pass
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Add(routine);
        }
    }

    // Coroutines that yield it resume once isDone.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        internal void SetDone()
        {
            isDone = true;
            progress = 1f;
        }
    }

    // Waits while keepWaiting is true (checked once a frame, as a nested iterator).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }
}
