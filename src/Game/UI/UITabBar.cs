/*
 * Manages a row of tab buttons. It listens to each tab's pre-click event, marks the clicked tab as
 * selected and the others as normal, and records which way the selection moved for a slide effect.
 * It also tracks a swipe index over the tabs that take part in swiping. Initialize must run before
 * any click or swipe lookup, because it wires the events and builds the swipe list.
 */
using System.Collections.Generic;
using Game.User;
using UnityEngine;
using Utils.Delegates.Shared;

namespace Game.UI
{
    public class UITabBar : MonoBehaviour
    {
        [SerializeField]
        private UITabBarItem[] _items;

        private UITabBarItem _selectedItem;

        public UITabBarItem SelectedItem
        {
            get { return _selectedItem; }
        }

        public UITabBarItem[] Items
        {
            get { return _items; }
        }

        private List<UITabBarItem> _swipeItems;

        private EUIAnimationEffect _switchBarEffect;

        public EUIAnimationEffect SwitchBarEffect
        {
            get { return _switchBarEffect; }
        }

        int _currentSwipeIndex;
        public int CurrentSwipeIndex
        {
            get { return _currentSwipeIndex; }
        }

        public void Initialize()
        {
            // Only tabs with a SwipeOrder of 0 or more that are interactable at this moment join
            // the swipe list. Later changes to availability do not update it.
            _swipeItems = new List<UITabBarItem>();
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].OnPreClick += OnItemClick;

                if (_items[i].SwipeOrder > -1 && _items[i].AvailableFlag)
                {
                    _swipeItems.Add(_items[i]);
                }
            }
        }

        void OnDestroy()
        {
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].OnPreClick -= OnItemClick;
            }
        }

        void OnItemClick(int tabTag)
        {
            SetCurrent(tabTag);
        }
       
        private void SetCurrent(int tabTag)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].Tag == tabTag)
                {
                    if (_selectedItem != null)
                    {   
                        // On the first selection there is no previous item, so the effect stays
                        // None until a second tab is picked.
                        _switchBarEffect = DetectAnimationEffect(_selectedItem.WorldPosition, _items[i].WorldPosition);
                    }
                    _selectedItem = _items[i];
                    _items[i].SetState(true);
                    SetCurrentSwipeIndex(_items[i].SwipeOrder);
                }
                else
                {
                    _items[i].SetState(false);
                }
                // The tab tagged 3 blinks while LocalData reports a non-empty HasNewAbility, and
                // this is refreshed on every tab change.
                if (_items[i].Tag == 3)
                {
                    _items[i].IsBlink = !string.IsNullOrEmpty(LocalData.Instance.HasNewAbility);
                }
            }
        }

        EUIAnimationEffect DetectAnimationEffect(Vector3 oldPos, Vector3 targetPos)
        {
            var effect = EUIAnimationEffect.None;

            // Moving to a tab further left gives SlideRight, and moving right gives SlideLeft. For
            // example, old x 200 to target x 50 gives SlideRight, and equal x gives None.
            if (oldPos.x > targetPos.x)
            {
                effect = EUIAnimationEffect.SlideRight;
            }
            else if (oldPos.x < targetPos.x)
            {
                effect = EUIAnimationEffect.SlideLeft;
            }

            return effect;
        }

        public UITabBarItem GetItem(int targetTag)
        {
            for (int i = 0; i < _items.Length; i++)
                if (_items[i].Tag == targetTag)
                    return _items[i];

            return null;
        }

        UITabBarItem GetItemBySwipeOrder(int order)
        {
            if (_swipeItems == null)
            {
                return null;
            }

            for (int i = 0; i < _swipeItems.Count; i++)
            {
                if (_swipeItems[i].SwipeOrder == order)
                {
                    return _swipeItems[i];
                }
            }

            return null;
        }

        /// <summary>
        /// An order missing from the swipe list, such as -1, leaves the index unchanged. With
        /// invokeClick the item's click reaches SetCurrent, which calls this method again without
        /// invokeClick, so the calls do not loop.
        /// </summary>
        public void SetCurrentSwipeIndex(int index, bool invokeClick = false, bool isSwipe=false)
        {
            var item = GetItemBySwipeOrder(index);
            if (item == null)
            {
                return;
            }
            _currentSwipeIndex = index;
            if (invokeClick)
            {
                item.SimulateClick(isSwipe);
            }
        }



    }
}
