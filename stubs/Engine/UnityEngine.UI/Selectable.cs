// Stands in for UnityEngine.UI.Selectable: the interactable flag and the image it tints.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        private Image m_Image;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The target graphic: the Image on the same object unless set.
        public Image image
        {
            get { return m_Image != null ? m_Image : (m_Image = GetComponent<Image>()); }
            set { m_Image = value; }
        }
    }
}
