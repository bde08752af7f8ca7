// Stands in for UnityEngine.UI.Button: a click (the device's `tap`) invokes onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        internal void Press()
        {
            // Ignores CanvasGroups, which in Unity can also block clicks.
            if (!isActiveAndEnabled || !interactable)
                return;
            m_OnClick.Invoke();
        }
    }
}
