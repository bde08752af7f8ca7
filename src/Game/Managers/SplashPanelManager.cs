/*
 * Keeps one splash panel visible while any request id is outstanding, with the id list acting as a
 * reference count. Show adds an id and starts a 1.5-second coroutine that runs the callback and
 * then releases that id. ShowInfinitely adds an id that stays until HideImmediately is called with
 * it. The panel is hidden only when the list empties, and repeated ids are refused.
 */
using Garmerel.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Managers
{
    public class SplashPanelManager : Singleton<SplashPanelManager>
    {
        [SerializeField]
        private SplashPanel _splashPanel;
        private bool _isShowing;

        /// <summary>
        /// Id of the request that activated the panel; only the warning logs read it.
        /// </summary>
        private int _currentId;
        /// <summary>
        /// Each id appears at most once, and the panel stays active while this list is non-empty.
        /// </summary>
        [SerializeField]
        private List<int> _showRequests = new List<int>();

        /// <summary>
        /// Clears the requests and the showing flag only. The panel stays active and pending
        /// callbacks still run.
        /// </summary>
        public void CleanHistory() {
            _isShowing = false;
            _showRequests.Clear();
        }

        public void Show(int id, Action onEnd, string description = "", ESplashType splashType = ESplashType.Loader)
        {
            // The type is applied even when this request is then rejected as a duplicate.
            _splashPanel.SetType(splashType);


            if (_showRequests.Contains(id))
            {
                Debug.LogWarning("Can't add splash show request with same id " + id);
                return;
            }

            _showRequests.Add(id);

            // While showing, a later request only updates the description; its own timer runs its
            // onEnd and releases its id.
            if (_isShowing)
            {
                _splashPanel.SetDescription(description);

                Debug.LogWarning("Splash panel already showing, current id : " + _currentId);
                StartCoroutine(EmulateAnimation(id, 1.5f, onEnd));
                return;
            }

            _currentId = id;
            _isShowing = true;

            _splashPanel.gameObject.SetActive(true);

            _splashPanel.SetId(id);
            _splashPanel.SetDescription(description);

            StartCoroutine(EmulateAnimation(id, 1.5f, onEnd));
        }

        public void ShowInfinitely(int id, string description = "", ESplashType splashType = ESplashType.Loader)
        {
            // Unlike Show, this returns without recording the id if the thread manager is not
            // alive or no panel is assigned.
            if (!GameThreadManager.Instance.IsAlive || _splashPanel == null)
                return;
            
            _splashPanel.SetType(splashType);

            if (_showRequests.Contains(id))
            {
                Debug.LogWarning("Can't add splash show request with same id " + id);
                return;
            }

            _showRequests.Add(id);

            if (_isShowing)
            {
                _splashPanel.SetDescription(description);
                Debug.LogWarning("Splash panel already showing, current id : " + _currentId);
                return;
            }

            Debug.Log("Show splash with id : " + id);

            _currentId = id;
            _splashPanel.gameObject.SetActive(true);
            _isShowing = true;

            _splashPanel.SetId(id);
            _splashPanel.SetDescription(description);
        }

        public void HideImmediately(int id)
        {
            // Unknown ids are ignored, including ids dropped by CleanHistory.
            if (!_showRequests.Contains(id))
            {
                return;
            }


            _showRequests.Remove(id);

            // For example, after Show(1) and ShowInfinitely(2), the timer for 1 leaves one id, so
            // the panel stays until HideImmediately(2).
            if (_showRequests.Count == 0)
            {
                _splashPanel.gameObject.SetActive(false);
                _isShowing = false;
            }
        }

        IEnumerator EmulateAnimation(int id, float duration, Action onEnd)
        {
            yield return new WaitForSeconds(duration);

            // onEnd runs while the id is still registered, so showing the same id again from
            // inside it is refused as a duplicate.
            if (onEnd != null)
            {
                onEnd();
            }

            HideImmediately(id);
        }
    }
}
