/*
 * Keeps an Image's sprite in step with an off flag: each click on the Button of the same
 * GameObject flips the flag, and SetState sets it from code without a click; both paths end in
 * CheckState, which shows offState or onState.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{ 
    public class ButtonImageToggle : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Sprite onState;
        [SerializeField]
        private Sprite offState;

        private Button _btn;

        /// <summary>
        /// Serialized so the starting state can be set in the Inspector; Awake applies it to the
        /// icon.
        /// </summary>
        [SerializeField]
        private bool _isOff;
        public bool IsOff
        { 
            get
            {
                return _isOff;
            }
        }

        private void Awake()
        {
            _btn = GetComponent<Button>();
            _btn.onClick.AddListener(OnBtnClick);
            CheckState();
        }

        private void OnBtnClick()
        {
            _isOff = ! _isOff;
            CheckState();
        }

        private void CheckState()
        {
            if (_isOff)
            {
                icon.sprite = offState;
            }
            else
            {
                icon.sprite = onState;
            }
        }

        public void SetState(bool isOff)
        {
            _isOff = isOff;
            CheckState();
        }
    }
}
