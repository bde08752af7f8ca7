/*
 * Popup view that shows by playing its push animation and closes by playing its pop animation,
 * after which it pops itself off the UIManager's popup navigation controller. Load must run before
 * Close for that pop to happen, because Load subscribes the completion handler. Open runs Load and
 * then Show.
 */
using Garmerel.Utils;
using Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class Popup : UIView
	{
        public override UIManager.UIType UiType
        {
            get { return UIManager.UIType.Popup; }
        }
        
        public override void Close()
        {
            // Close goes ahead only when CloseFlag() returns true.
            if (!CloseFlag()) return;

            PopAnimation = UiTransition.Pop;
            OnClose();
            PlayPopAnimation();
        }
        
        public override void Show(bool silent = false)
        {
            PushAnimation = UiTransition.Push;
            CanvasGroup.alpha = silent ? 0f : 1f;
            CanvasGroup.interactable = !silent;
            CanvasGroup.blocksRaycasts = !silent;
            PlayPushAnimation();
        }

        public override void Hide()
        {
            // Hide only makes the popup invisible and non-interactive; it plays no animation and
            // leaves the popup on the navigation stack.
            CanvasGroup.alpha = 0f;
            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;
        }

        public override void Load(params object[] options)
        {
            OnLoad(options);
            OnPopAnimationComplete += OnPopAnimComplete;
        }

        private void OnPopAnimComplete()
        {
            OnPopAnimationComplete -= OnPopAnimComplete;
            Garmerel.Utils.Singleton<UIManager>.Instance.PopupNavigationController.Pop();
            OnAfterPopAnimComplete();
        }

        public override void Open(params object[] options)
        {
            Load(options);
            Show(false);
        }

        protected virtual void OnLoad(params object[] options) { }

        protected virtual void OnClose() { }

	    public override void OnHandleEscape()
        {
            if (!gameObject.activeInHierarchy)
                return;

            if (BlockHandleEscape)
                return;

            // Escape is ignored unless this is the only open popup, so with two popups open
            // neither closes on Escape.
            if (Singleton<UIManager>.Instance.PopupNavigationController.OpenedViewAmount > 1)
                return;

            base.OnHandleEscape();

            Close();
        }
    }
}
