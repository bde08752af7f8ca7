/*
 * Navigation bar item that records its own and its parent's anchored positions, so transitions can
 * move the parent away and back to where it started. RefreshData runs in Awake or on the first
 * ParentTransform read, whichever comes first.
 */
using Game.Network;
using Game.Network.RuntimeData;
using UnityEngine;
using Game.Managers;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Garmerel.Utils;

namespace Game.UI
{
    public class UIBarItem : MonoBehaviour
    {
        public int Tag;

        protected Image Image;
        private RectTransform _rectTransform;
        /// <summary>
        /// Captured once per RefreshData; later moves of the item do not update it.
        /// </summary>
        private Vector2 _startPos;

        private RectTransform _parentRectTransform;
        private Vector2 _startParentPos;

        public Vector2 StartPosition
        {
            get { return _startPos; }
        }

        public Vector2 StartParentPosition
        {
            get { return _startParentPos; }
        }

        public RectTransform ParentTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    RefreshData();
                }

                return _parentRectTransform;
            }
        }

        protected virtual void Awake()
        {
            if (_rectTransform == null)
            {
                RefreshData();
            }
        }

        protected virtual void OnDestroy()
        {
        }

        private void RefreshData()
        {
            _rectTransform = GetComponent<RectTransform>();
            _startPos = _rectTransform.anchoredPosition;

            // Requires a parent that carries a RectTransform.
            _parentRectTransform = transform.parent.GetComponent<RectTransform>();
            _startParentPos = _parentRectTransform.anchoredPosition;

            Image = GetComponent<Image>();
        }
    }
}
