/*
 * Keeps the stack of UI contexts. A context names the view it shows. Pushing pauses the view on
 * top and enters the new one; popping exits the top view and resumes the one below.
 */
using System.Collections.Generic;

namespace ZendaRa
{
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }

    public class ContextManager : Singleton<ContextManager>
    {
        private Stack<BaseContext> contextStack = new Stack<BaseContext>();

        /// <summary>
        /// Runs when a scene starts; the views of the last scene are gone with it.
        /// </summary>
        public void Init()
        {
            contextStack.Clear();
        }

        public void Push(BaseContext nextContext)
        {
            if (contextStack.Count > 0)
            {
                BaseContext top = contextStack.Peek();
                UIManager.Instance.GetSingleUI(top.ViewType).OnPause(top);
            }
            contextStack.Push(nextContext);
            UIManager.Instance.GetSingleUI(nextContext.ViewType).OnEnter(nextContext);
        }

        public void Pop()
        {
            if (contextStack.Count == 0)
            {
                return;
            }
            BaseContext top = contextStack.Pop();
            UIManager.Instance.GetSingleUI(top.ViewType).OnExit(top);
            if (contextStack.Count > 0)
            {
                // A view that destroyed itself when paused is made again here and set up by its
                // own OnResume.
                BaseContext below = contextStack.Peek();
                UIManager.Instance.GetSingleUI(below.ViewType, false).OnResume(below);
            }
        }
    }
}
