/*
 * Tracks outstanding requests by sequential id, each with a 10-second timeout. AddSended starts a
 * timer for the current id and then advances the counter. The value read from UniqueId just before
 * AddSended is therefore the id being watched. NotifyAboutReceive cancels that timer. When the
 * timer expires instead, the id is marked overdue and the splash panel shown for it is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Managers
{
    public class ApiManager : Garmerel.Utils.Singleton<ApiManager>
    {
        /// <summary>
        /// Unique id for the next request
        /// </summary>
        /// <value>The unique identifier.</value>
        public int UniqueId
        {
            get { return _uniqueId; }
        }

        private int _uniqueId;
        /// <summary>
        /// Sended without responce requests
        /// </summary>
        private readonly Dictionary<int, Coroutine> _sended = new Dictionary<int, Coroutine>();
        private readonly List<int> _overdue = new List<int>();

        const int TIME_OUT = 10;

        public bool IsOverdue(int uniqueId)
        {
            return _overdue.Contains(uniqueId);
        }

        public void AddSended()
        {
            // The timer and the dictionary key both use the id before RegisterRequest increments
            // it.
            var coroutine = StartCoroutine(InternalTimer(_uniqueId));
            _sended.Add(_uniqueId, coroutine);
            RegisterRequest();
        }

        public void NotifyAboutReceive(int uniqueId)
        {
            // Ids that are unknown or whose timer already expired are ignored.
            if (_sended.ContainsKey(uniqueId))
            {
                StopCoroutine(_sended[uniqueId]);
                _sended.Remove(uniqueId);
            }
        }

        /// <summary>
        /// Increments id for next request
        /// </summary>
        private void RegisterRequest()
        {
            _uniqueId++;
        }

        private IEnumerator InternalTimer(int uniqueId)
        {
            var timeout = TIME_OUT;
            
            // Counts down in one-second waits, so expiry comes about TIME_OUT seconds after
            // AddSended.
            while (timeout > 0)
            {
                yield return new WaitForSeconds(1);
                timeout--;
            }

            // Overdue ids are never removed, so IsOverdue stays true for them afterwards.
            _overdue.Add(uniqueId);
            _sended.Remove(uniqueId);
            SplashPanelManager.Instance.HideImmediately(uniqueId);
        }
    }
}
