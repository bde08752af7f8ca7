/*
 * Keeps a stack of panels over a root panel and swaps which one is shown. Hiding the outgoing
 * panel starts its pop animation, and a coroutine shows the incoming panel after that animation's
 * duration scaled by the outgoing panel's BlendThreshold. The coroutines run on the
 * GameThreadManager singleton because this class is not a MonoBehaviour. Pop with cleanChilds
 * keeps popping from its delayed callback, which reads the flags stored in _cleanChilds and
 * _isExternCall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;

namespace Game.UI
{
    public class UIPanelNavigationController
    {
        public Panel rootView, externView;
        public UINavigationBar navigationBar;
        public UITabBar tabBar;
        public Action OnPopAllComplete;

        public List<Panel> Views
        {
            get { return _views; }
        }

        public Panel CurrentView
        {
            get { return _currentView; }
        }

        public bool _cleanChilds, _isExternCall;

        private Panel _currentView;

        private readonly List<Panel> _views = new List<Panel>();

        /// <summary>
        /// The counter is shared across instances, and the constructor pre-increments it, so the
        /// first controller gets id 1.
        /// </summary>
        private static uint _systemIdCounter;
        private uint _systemId;

        public uint SystemId
        {
            get { return _systemId; }
        }

        public UIPanelNavigationController()
        {
            // Each instance takes the next id of the shared counter.
            _systemId = ++_systemIdCounter;
        }

        public void Push(Panel pushedView, bool show = true)
        {
            // A panel already on the stack is shown at once, with no delay, and is not added
            // again.
            var newUiView = IsViewInited(pushedView);
            if (newUiView)
            {
                _currentView.Hide();
                _currentView = newUiView;
                newUiView.Show();
            }
            else
            {
                var lastView = _currentView;
                _currentView = pushedView;
                _views.Add(pushedView);
                // With show false the panel becomes current, but nothing is hidden or shown.
                if (!show)
                {
                    return;
                }
                // The count already includes the new panel, so a count above 1 means there is a
                // previous panel to hide; otherwise the root is on screen. For example, a 0.5 s
                // pop sequence with BlendThreshold 0.6 shows the new panel after 0.3 s.
                if (_views.Count > 1)
                {
                    lastView.ClearPopAnimActions();
                    lastView.Hide();
                    var lastViewPopAnimation = lastView.PopAnimation as Sequence;
                    Singleton<GameThreadManager>.Instance.StartCoroutine(OnViewAnimationFinishE(lastViewPopAnimation.Duration() * lastView.BlendThreshold));
                }
                else
                {
                    rootView.ClearPopAnimActions();
                    rootView.Hide();
                    var rootViewPopAnimation = rootView.PopAnimation as Sequence;
                    Singleton<GameThreadManager>.Instance.StartCoroutine(OnViewAnimationFinishE(rootViewPopAnimation.Duration() * rootView.BlendThreshold));
                }
            }
        }
        
        /// <summary>
        /// On an empty stack nothing is hidden. With cleanChilds it raises OnPopAllComplete
        /// instead, and it returns false.
        /// </summary>
        public bool Pop(bool cleanChilds = false, bool isExternCall = false, bool animating = true)
        {
            _cleanChilds = cleanChilds;
            _isExternCall = isExternCall;
            var popped = false;

            if (_views.Count > 0)
            {
                _views.Remove(_currentView);
                _currentView.ClearPopAnimActions();
                _currentView.Hide();
                var _popAnimation = _currentView.PopAnimation as Sequence;
                // With animating false the delay is zero, so the next panel does not wait for the
                // pop animation.
                Singleton<GameThreadManager>.Instance.StartCoroutine(OnCurrentViewPopAnimationFinishE(animating ? _popAnimation.Duration() * _currentView.BlendThreshold : 0f));
                popped = true;
            }
            else if (cleanChilds
                && OnPopAllComplete != null)
            {
                OnPopAllComplete();
            }

            return popped;
        }

        public void PopAll(bool externCall = false)
        {
            Pop(true, externCall);
        }

        public void PushExtern()
        {
            Push(externView);
        }

        void OnViewAnimationFinish()
        {
            _currentView.Show();
        }

        private IEnumerator OnViewAnimationFinishE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnViewAnimationFinish();
        }

        private IEnumerator OnCurrentViewPopAnimationFinishE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnCurrentViewPopAnimationFinish();
        }

        /// <summary>
        /// Shows the new top of the stack, or the root when the stack is empty. With cleanChilds it
        /// pops again each time. At the root only an extern call pops once more, and that Pop on
        /// the empty stack raises OnPopAllComplete, so PopAll without externCall stops at the root
        /// with no event.
        /// </summary>
        private void OnCurrentViewPopAnimationFinish()
        {
            if (_views.Count > 0)
            {
                var view = _views[_views.Count - 1];
                _currentView = view;
                view.Show();
                if (_cleanChilds)
                {
                    Pop(true, _isExternCall);
                }
            }
            else
            {
                _currentView = rootView;
                rootView.Show();
                if (_isExternCall
                    && _cleanChilds)
                {
                    Pop(true, true);
                }
            }
        }

        /// <summary>
        /// Matches by name substring, not by reference, so a stored panel named "Shop(Clone)"
        /// matches a target named "Shop". The first match wins.
        /// </summary>
        private Panel IsViewInited(Panel targetView)
        {
            foreach (var view in _views)
                if (view.name.Contains(targetView.name))
                    return view;

            return null;
        }
    }
}
