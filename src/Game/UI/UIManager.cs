/*
 * Loads UI prefabs from Resources by name, choosing the Panels or Popups folder from the name, and
 * adds them under a named canvas. Each instance starts invisible and non-interactive through its
 * CanvasGroup, and the caller gets its UIView. One popup navigation controller is created on awake
 * and shared through the singleton.
 */
using DG.Tweening;
using Garmerel.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIManager : Singleton<UIManager>
    {
        public enum UIType
        {
            Panel,
            Popup
        }
        
        private Canvas _canvas;

        private UIPopupNavigationController _popupNavigationController;

        public UIPopupNavigationController PopupNavigationController => _popupNavigationController;

        protected override void OnAwake()
        {
            base.OnAwake();
            _popupNavigationController = new UIPopupNavigationController();
        }
        
        /// <summary>
        /// "Panel" is checked first, so a name that contains both words goes to Panels.
        /// "ConfirmPopup" loads "UI/Popups/ConfirmPopup". A name with neither word returns null. A
        /// new child is placed last among its siblings, and a negative offset moves it back that
        /// many places.
        /// </summary>
        public UIView Init(string uiName, int siblingOffset = 0, string canvasName = "Canvas")
        {
            string str;
            if (uiName.Contains("Panel"))
                str = "Panels/" + uiName;
            else if (uiName.Contains("Popup"))
                str = "Popups/" + uiName;
            else
                return null;

            GameObject gameObject = Instantiate(GetPrefab(str), canvasName);
            if (gameObject == null)
                return null;

            gameObject.transform.SetSiblingIndex(gameObject.transform.GetSiblingIndex() + siblingOffset);
            var component = gameObject.GetComponent<UIView>();
            return component;
        }

        private Transform GetPrefab(string uiName)
        {
            var prefab = Resources.Load<Transform>("UI/" + uiName);
            if (prefab == null)
                Debug.LogError($"UI prefab {uiName} not found!");
            return prefab;
        }

        /// <summary>
        /// The prefab must have a CanvasGroup. The canvas is looked up by name on every call.
        /// Parenting with worldPositionStays false keeps the prefab's own local layout.
        /// </summary>
        private GameObject Instantiate(Transform prefab, string canvasName)
        {
            if (prefab == null)
                return null;

            var instance = UnityEngine.Object.Instantiate(prefab);
            _canvas = GameObject.Find(canvasName).GetComponent<Canvas>();
            var canvasGroup = instance.GetComponent<CanvasGroup>();

            canvasGroup.alpha           = 0;
            canvasGroup.interactable    = false;
            canvasGroup.blocksRaycasts  = false;
            instance.SetParent(_canvas.transform, false);

            return instance.gameObject;
        }
    }
}
