/*
 * Full-screen view whose show and hide go through its UiTransition. Show calls PreInitPush to
 * place the elements at their start positions, then plays the push animation. Hide plays the pop
 * animation and, when it completes, makes the panel invisible and non-interactive. Close destroys
 * the GameObject without animating. Open runs Load and then Show, so OnLoad and the OnLoadComplete
 * subscribers run before OnShow.
 */
using System;
using Garmerel.Utils;
using Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class Panel : UIView
	{
	    /// <summary>
	    /// When set, Escape calls this instead of hiding the panel.
	    /// </summary>
	    public Action CustomHandleEscape;

        public event VoidDelegate OnShow;
	    public event VoidDelegate OnLoadComplete;

		private UIPanelNavigationController _navigationController;

		private Panel _root;

		public UIPanelNavigationController NavigationController
		{
			get { return _navigationController; }
		}

		public Panel Root
		{
			get { return _root; }
			set { _root = value; }
		}

		public void SetNavigationController(UIPanelNavigationController navigationController)
		{
			_navigationController = navigationController;
			// Sets a back-link so that the controller's rootView is this panel.
			_navigationController.rootView = this;
		}

        public override UIManager.UIType UiType
        {
            get { return UIManager.UIType.Panel; }
        }
        
        public override void Close()
        {
            OnClose();
            Destroy(gameObject);
        }

        public override void Show(bool silent = false)
        {
            // A silent show keeps the panel transparent and ignores input, while the push
            // animation still runs.
            CanvasGroup.alpha = silent ? 0f : 1f;
            CanvasGroup.interactable = !silent;
            CanvasGroup.blocksRaycasts = !silent;
            if (OnShow != null)
            {
                OnShow();
            }
            // PreInitPush has to run before the Push sequence is built, because it moves the
            // elements to where the push starts.
            UiTransition.PreInitPush();
            PushAnimation = UiTransition.Push;
            PlayPushAnimation();
        }

        public override void Hide()
        {
            PopAnimation = UiTransition.Pop;
            OnHide();
            // The handler is subscribed before playing so the completion is caught, and it removes
            // itself when it runs.
            OnPopAnimationComplete += OnPopAnimComplete;
            PlayPopAnimation();
        }

        public override void Load(params object[] options)
        {
            OnLoad(options);
            if (OnLoadComplete != null) OnLoadComplete();
        }

	    private void OnPopAnimComplete()
	    {
            OnPopAnimationComplete -= OnPopAnimComplete;
            CanvasGroup.alpha = 0f;
            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;
	    }

        public override void Open(params object[] options)
        {
            Load(options);
            Show(false);
        }

        protected virtual void OnLoad(params object[] options) { }

        protected virtual void OnClose() { }
        protected virtual void OnHide() { }

        public override void OnHandleEscape()
        {
            if (!gameObject.activeInHierarchy)
                return;

            if (BlockHandleEscape)
                return;

            base.OnHandleEscape();

            // A custom handler replaces the default Hide; base.OnHandleEscape has already run in
            // either case.
            if (CustomHandleEscape != null)
            {
                CustomHandleEscape();
                return;
            }

            Hide();
        }
    }
}
