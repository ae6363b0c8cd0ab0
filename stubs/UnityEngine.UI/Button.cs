// Stand-in for UnityEngine.UI.Selectable and Button (Unity engine UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    // Clicks reach onClick through the host (UnityEngine.Host.Click), which checks enabled and
    // interactable first; the Button itself takes no pointer events.
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get
            {
                if (m_OnClick == null)
                {
                    m_OnClick = new ButtonClickedEvent();
                }
                return m_OnClick;
            }
            set { m_OnClick = value; }
        }
    }
}
