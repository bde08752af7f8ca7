// Stands in for UnityEngine.UI.ToggleGroup: turning one of its toggles on turns the others off.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        internal bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
        }

        internal void Register(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        internal void Unregister(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in m_Toggles.ToArray())
            {
                if (!ReferenceEquals(other, toggle) && other != null)
                    other.isOn = false;
            }
        }

        internal bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t != null && t.isOn);
        }
    }
}
