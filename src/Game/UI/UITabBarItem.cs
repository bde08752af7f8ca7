/*
 * A tab button that forwards Unity button clicks as events carrying its tag and plays a click
 * sound. It swaps its sprite on selection, greys itself out when disabled and toggles a blink
 * effect. Its world position is captured once in Awake, and the tab bar uses it to pick a slide
 * direction.
 */
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils.Delegates.Shared;

namespace Game.UI
{
    [RequireComponent(typeof(Button))]
    public class UITabBarItem : UIBarItem
    {
        public Button btn;
        public Sprite normalState;
        public Sprite selectedState;
        public Color disableColor;
        [Header("NonRequired")]
        public Text label;
        public Color attentionColor;

        public ParticleSystem BlinkParticle;
        public Animator BlinkAnimator;

        public string SfxId = "menu_click";
        public int SwipeOrder = -1;

        #region Events

        public event IntDelegate OnPreClick, OnClick;

        #endregion

        public Vector3 WorldPosition
        {
            get { return _worldPosition; }
        }

        Vector3 _worldPosition;

        public bool AvailableFlag
        {
            get { return btn.interactable; }
        }

        public bool InvokeBySwipe { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // The position is read only once, so later moves of the tab are not reflected in
            // WorldPosition.
            _worldPosition = transform.position;

            btn.onClick.AddListener(OnClickAction);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            btn.onClick.RemoveListener(OnClickAction);

            OnPreClick = null;
            OnClick = null;
        }

        /// <summary>
        /// OnPreClick runs before the sound and before OnClick, so the tab bar has already updated
        /// its selection when OnClick handlers run. InvokeBySwipe stays set for both events and is
        /// reset only afterwards.
        /// </summary>
        internal void OnClickAction()
        {
            if (OnPreClick != null)
            {
                OnPreClick(Tag);
            }
            Singleton<AudioManager>.Instance.PlaySfx(SfxId);
            if (OnClick != null)
            {
                OnClick(Tag);
            }
            // The swipe flag is cleared after the click has been handled.
            InvokeBySwipe = false;
        }

        public void SetState(bool isSelected)
        {
            Image.sprite = isSelected ? selectedState : normalState;
        }

        /// <summary>
        /// Both branches write label.color, so label has to be assigned before this is called.
        /// </summary>
        public void SetAvailableFlag(bool flag)
        {
            btn.interactable = flag;
            if (flag)
            {
                Image.color = Color.white;
                label.color = Color.white;
            }
            else
            {
                Image.color = disableColor;
                label.color = new Color32(167, 167, 167, 255);
            }
        }

        public void SetAttentionFlag(bool flag)
        {
            // Only turns the attention colour on; passing false leaves the label colour as it is.
            if (flag)
            {
                label.color = attentionColor;
            }
        }

        public void SimulateClick(bool invokeBySwipe = false)
        {
            InvokeBySwipe = invokeBySwipe;
            OnClickAction();
        }

        /// <summary>
        /// The getter reads the particle object's activeInHierarchy, so it reports false while any
        /// parent is inactive, even after being set to true. The setter drives the particle object
        /// and the animator's Blink bool, and skips whichever one is unassigned.
        /// </summary>
        public bool IsBlink
        {
            get
            {
                if (BlinkParticle == null)
                {
                    return false;
                }
                return BlinkParticle.gameObject.activeInHierarchy;
            }
            set
            {
                if (BlinkParticle != null)
                {
                    BlinkParticle.gameObject.SetActive(value);
                }
                if (BlinkAnimator != null)
                {
                    BlinkAnimator.SetBool("Blink", value);
                }
            }
        }
    }
}
