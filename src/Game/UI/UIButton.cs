/*
 * Base for buttons that play a sound and a DOTween sequence on click, then raise OnClick.
 * Subclasses supply the animation kind and the animation object. For DoTween, the EventSystem can
 * be switched off during the animation and is switched back on just before OnClick is raised. For
 * the None and Unity kinds, a click plays the sound but OnClick is never raised.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Network;
using Game.Network.RuntimeData;
using DG.Tweening;
using UnityEngine;
using Game.Managers;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Garmerel.Utils;
using Utils.Delegates.Shared;

namespace Game.UI
{
    [DisallowMultipleComponent]
    public abstract class UIButton : MonoBehaviour, IButton
    {
        /// <summary>
        /// Seconds from the click to OnClick; a negative value waits for the sequence to complete
        /// instead.
        /// </summary>
        public float ReactTime = 0.25f;
        public bool OffEventSystemOnClick = true;
        public string SfxId = "menu_click";

        private Button _btn;
        private RectTransform _rectTransform;

        public RectTransform RectTransform
        {
            // Fetched on demand so the property works even when read before Awake.
            get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
        }

        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _btn = GetComponent<Button>();
            _btn.onClick.AddListener(OnClickAction);
        }

        void OnDestroy()
        {
            _btn.onClick.RemoveListener(OnClickAction);
            // Clears the subscribers so no handler is kept by the destroyed button.
            OnClick = null;
        }

        public event VoidDelegate OnClick;

        public void SetAvailableFlag(bool flag)
        {
            _btn.interactable = flag;
        }

        public void RemoveListeners()
        {
            OnClick = null;
        }

        internal void OnClickAction()
        {
            Singleton<AudioManager>.Instance.PlaySfx(SfxId, false, null, 1f);
            switch (UiAnimationType)
            {
                case EUIAnimationType.DoTween:
                    if (OffEventSystemOnClick)
                        Singleton<GameThreadManager>.Instance.EventSystem.enabled = false;
                    // For DoTween buttons Animation must return a DOTween Sequence, or this cast
                    // throws.
                    var anim = (Sequence) Animation;
                    if (ReactTime < 0f)
                    {
                        anim.OnComplete(OnAnimationComplete);
                    }
                    else
                    {
                        // With the default 0.25 s, OnClick fires a quarter second after the click
                        // whether or not the sequence has finished.
                        StartCoroutine(OnAnimationCompleteE(ReactTime));
                    }
                    anim.Play();
                    break;
                case EUIAnimationType.None:
                    break;
                case EUIAnimationType.Unity:
                    break;
            }
        }

        internal IEnumerator OnAnimationCompleteE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnAnimationComplete();
        }

        internal void OnAnimationComplete()
        {
            // The EventSystem is re-enabled even when OffEventSystemOnClick is false.
            Singleton<GameThreadManager>.Instance.EventSystem.enabled = true;
            if (OnClick != null) OnClick();
        }

        public abstract EUIAnimationType UiAnimationType { get; }

        public abstract object Animation { get; }
    }
}
