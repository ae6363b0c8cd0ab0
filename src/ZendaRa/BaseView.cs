/*
 * Base of every UI view. UIManager calls InitOnce once on each view it makes; ContextManager calls
 * OnEnter when the view's context is pushed, OnPause and OnResume when another context goes on or
 * comes off above it, and OnExit when it is popped. The base does nothing, so each view decides
 * whether it hides, destroys itself or stays.
 */
using UnityEngine;

namespace ZendaRa
{
    public class BaseView : MonoBehaviour
    {
        public virtual void InitOnce()
        {
        }

        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
