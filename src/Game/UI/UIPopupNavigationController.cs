/*
 * Keeps a stack of popup views where only the top one is shown. Pushing hides the previous top.
 * Popping removes the current view, destroys its GameObject and then shows the view beneath.
 */
using System;
using System.Collections.Generic;

namespace Game.UI
{
    public class UIPopupNavigationController
    {
        public int OpenedViewAmount
        {
            get { return _views.Count; }
        }

        /// <summary>
        /// Clears the list only: the views stay in the scene and _currentView keeps its reference.
        /// </summary>
        public void UnloadAll()
        {
            _views.Clear();
        }

        private UIView _currentView;

        private readonly List<UIView> _views = new List<UIView>();

        public void Push(UIView pushedView, bool show = true)
        {
            UIView prevView = null;
            if (_views.Count > 0)
            {
                prevView = _views[_views.Count - 1];
            }

            if (prevView != null)
            {
                prevView.Hide();
            }

            _currentView = pushedView;
            _views.Add(pushedView);
            if (show)
            {
                pushedView.Show();
            }
        }

        public bool Pop()
        {
            var popped = false;

            if (_views.Count > 0)
            {
                if (_currentView != null)
                {
                    _views.Remove(_currentView);
                    UnityEngine.Object.Destroy(_currentView.gameObject);
                }

                if (_views.Count > 0)
                {
                    var view = _views[_views.Count - 1];
                    // A destroyed view compares equal to null under Unity's equality, so it is
                    // dropped from the stack instead of being shown.
                    if (view == null)
                    {
                        _views.RemoveAt(_views.Count - 1);
                    }
                    else
                    {
                        _currentView = _views[_views.Count - 1];
                        _currentView.Show();
                    }
                }
                else
                {
                    if (_currentView != null)
                    {
                        UnityEngine.Object.Destroy(_currentView.gameObject);
                        _currentView = null;
                    }
                }
                // Returns true whenever the stack was non-empty, even if the current view was
                // null.
                popped = true;
            }

            return popped;
        }
    }
}
