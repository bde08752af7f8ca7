/*
 * A base for screens and popups. It caches its CanvasGroup, subscribes to the global escape event
 * for its lifetime and offers register hooks for subclasses. The push and pop animations are
 * DOTween sequences stored as plain objects and played according to UiAnimationType. When one
 * finishes, the animation-specific event fires before the general one. Subclasses implement
 * loading, opening, closing, showing and hiding.
 */
using DG.Tweening;
using Game.Managers;
using UnityEngine;
using Utils.Delegates.Shared;
using Object = System.Object;

namespace Game.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class UIView : MonoBehaviour, IView
    {
        public EUIAnimationType UiAnimationType;

        public Transition UiTransition;

        public CanvasGroup CanvasGroup { get; private set; }

        /// <summary>
        /// These are typed as System.Object through the alias above, and are cast to a DOTween
        /// Sequence when played or timed.
        /// </summary>
        public Object PushAnimation, PopAnimation;

        public event VoidDelegate OnPushComplete, OnPopComplete;
        public event VoidDelegate OnPushAnimationComplete, OnPopAnimationComplete;
        public event VoidDelegate OnAfterPopAnimationComplete;

        public abstract UIManager.UIType UiType { get; }

        public virtual bool CloseFlag()
        {
            return true;
        }

        public bool BlockHandleEscape { get; set; }

        [Range(0f, 1f)]
        public float BlendThreshold = 1f;

        /// <summary>
        /// OnRegister runs after the CanvasGroup lookup and the escape subscription, so overrides
        /// can use both.
        /// </summary>
        void Awake()
        {
            CanvasGroup = GetComponent<CanvasGroup>();

            EventManager.OnEscapeDown += OnHandleEscape;
            OnRegister();
        }

        void OnDestroy()
        {
            EventManager.OnEscapeDown -= OnHandleEscape;
            OnUnregister();
        }

        public virtual void OnRegister()
        {

        }

        public virtual void OnUnregister()
        {

        }

        public virtual void OnHandleEscape()
        {

        }

        public virtual void PlayPushAnimation()
        {
            // None plays nothing and raises no completion events. Unity completes at once without
            // playing anything. DoTween completes when the sequence ends.
            switch (UiAnimationType)
            {
                case EUIAnimationType.None:
                    break;

                case EUIAnimationType.DoTween:
                    var _pushAnimation = PushAnimation as Sequence;
                    _pushAnimation.OnComplete(OnPushAnimActionComplete);
                    _pushAnimation.Play();

                    break;

                case EUIAnimationType.Unity:
                    OnPushAnimActionComplete();
                    break;

                default:
                    break;
            }
        }

        public virtual void PlayPopAnimation()
        {
            switch (UiAnimationType)
            {
                case EUIAnimationType.None:
                    break;

                case EUIAnimationType.DoTween:
                    var _popAnimation = PopAnimation as Sequence;
                    _popAnimation.OnComplete(OnPopAnimActionComplete);
                    _popAnimation.Play();
                    break;

                case EUIAnimationType.Unity:
                    OnPopAnimActionComplete();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// OnPopAnimationComplete fires before OnPopComplete. UIPanelNavigationController clears
        /// the first one before hiding a panel, so handlers left from an earlier pop do not run.
        /// </summary>
        internal void OnPopAnimActionComplete()
        {
            if (OnPopAnimationComplete != null)
            {
                OnPopAnimationComplete();
            }
            if (OnPopComplete != null)
            {
                OnPopComplete();
            }
        }

        /// <summary>
        /// Runs the same completion after the given number of seconds when started as a coroutine.
        /// </summary>
        internal System.Collections.IEnumerator OnPopAnimActionCompleteC(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnPopAnimActionComplete();
        }

        internal void OnPushAnimActionComplete()
        {
            if (OnPushAnimationComplete != null)
            {
                OnPushAnimationComplete();
            }
            if (OnPushComplete != null)
            {
                OnPushComplete();
            }
        }

        /// <summary>
        /// Each Clear method drops every subscriber of one event and leaves the other three events
        /// intact.
        /// </summary>
        public void ClearPopAnimActions()
        {
            OnPopAnimationComplete = null;
        }

        public void ClearPushAnimActions()
        {
            OnPushAnimationComplete = null;
        }

        public void ClearPopActions()
        {
            OnPopComplete = null;
        }

        public void ClearPushctions()
        {
            OnPushComplete = null;
        }

        protected void OnAfterPopAnimComplete() {
            if (OnAfterPopAnimationComplete!=null) {
                OnAfterPopAnimationComplete();
            }
        }

        public abstract void Load(params object[] options);
        public abstract void Open(params object[] options);

        public abstract void Close();

        public abstract void Show(bool silent = false);
        public abstract void Hide();
    }
}
