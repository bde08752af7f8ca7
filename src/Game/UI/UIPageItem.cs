/*
 * A page indicator dot that recolours its Image between the serialized active and inactive
 * colours. The Image is fetched in Awake, so SetActiveFlag needs Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIPageItem : MonoBehaviour
    {
        [SerializeField]
        private Color _activeColor;
        [SerializeField]
        private Color _inActiveColor;
        private Image _image;

        void Awake()
        {
            _image = GetComponent<Image>();
        }
       
        public void SetActiveFlag(bool active)
        {
            _image.color = active ? _activeColor : _inActiveColor;
        }
    }
}
