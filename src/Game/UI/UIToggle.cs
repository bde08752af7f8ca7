/*
 * An on/off button that flips its state on each click and plays a sound. For DOTween-animated
 * toggles it blocks UI input while the on or off sequence plays. When the delay or the sequence
 * ends it swaps the icon sprite and raises OnToggle with the new state. Subclasses supply the
 * animation type and the sequences.
 */
using DG.Tweening;
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils.Delegates.Shared;

namespace Game.UI
{
    public abstract class UIToggle : MonoBehaviour, IToggle
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Sprite onState;

        [SerializeField]
        private Sprite offState;

        public float ReactTime = 0.25f;
        public string SfxId = "menu_click";

        private bool _isOn;
        
        private Button _btn;
        
        private RectTransform _rectTransform;

        public RectTransform RectTransform
        {
            get
            {
                // Fetches the component lazily if this is read before Awake has cached it.
                return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());
            }
        }

        protected Image Icon
        {
            get { return _icon; }
        }

        public abstract EUIAnimationType UiAnimationType { get; }
        public abstract object OffAnimation { get; }
        public abstract object OnAnimation { get; }

        #region Events

        public event BoolDelegate OnToggle;

        #endregion Events

        /// <summary>
        /// A Button is needed on the same GameObject, and OnDestroy removes its click listener
        /// again.
        /// </summary>
        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _btn = GetComponent<Button>();
            _btn.onClick.AddListener(OnClickAction);
        }

        void OnDestroy()
        {
            _btn.onClick.RemoveListener(OnClickAction);
            OnToggle = null;
        }

        public void SetAvailableFlag(bool flag)
        {
            _btn.interactable = flag;
        }

        /// <summary>
        /// Pre-inverts the flag so that the flip in OnClickAction lands on isOn: SetState(true)
        /// sets false, then flips it to true. The sound and the animation still play.
        /// </summary>
        public void SetState(bool isOn)
        {
            _isOn = !isOn;
            OnClickAction();
        }

        internal void OnClickAction()
        {
            _isOn = !_isOn;
            Singleton<AudioManager>.Instance.PlaySfx(SfxId);
            // With the None or Unity types only _isOn changes; the icon and OnToggle are updated
            // only on the DoTween path.
            switch (UiAnimationType)
            {
                case EUIAnimationType.None:
                    break;

                case EUIAnimationType.DoTween:
                    // Input stays off until OnAnimationComplete re-enables the EventSystem.
                    Singleton<GameThreadManager>.Instance.EventSystem.enabled = false;
                    Sequence _animation = _isOn ? OnAnimation as Sequence : OffAnimation as Sequence;
                    // A negative ReactTime waits for the sequence to finish. Otherwise completion
                    // runs after ReactTime seconds (0.25 s by default), whatever the sequence
                    // length.
                    if (ReactTime < 0.0f)
                    {
                        _animation.OnComplete(OnAnimationComplete);
                    }
                    else
                    {
                        StartCoroutine(OnAnimationCompleteE(ReactTime));
                    }
                    _animation.Play();
                    break;

                case EUIAnimationType.Unity:
                    break;

                default:
                    break;
            }
        }

        internal System.Collections.IEnumerator OnAnimationCompleteE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnAnimationComplete();
        }

        internal void CheckState() 
        {
            if (_isOn)
            {
                _icon.sprite = onState;
            }
            else
            {
                _icon.sprite = offState;
            }
        }

        internal void OnAnimationComplete()
        {
            CheckState();

            Singleton<GameThreadManager>.Instance.EventSystem.enabled = true;
            if (OnToggle != null)
            {
                OnToggle(_isOn);
            }
        }
    }
}
