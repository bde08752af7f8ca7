/*
 * Builds one page indicator per page under this transform, marks the current page, and turns a
 * horizontal drag into previous or next page events. CreatePages must run before SetCurrentPage,
 * because SetCurrentPage walks the items CreatePages made.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Utils.Delegates.Shared;

namespace Game.UI
{
    public class UIPageControl : MonoBehaviour
    {
        [SerializeField]
        private Transform _itemPrefab;

        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
        }

        private int _numberOfPages;

        public int NumberOfPages
        {
            get { return _numberOfPages; }
        }

        private UIPageItem[] _items;

        private RectTransform[] _rects;

        public RectTransform[] Rects
        {
            get { return _rects; }
            set { _rects = value; }
        }

        public event VoidDelegate OnPreviousPage;
        public event VoidDelegate OnNextPage;
        
        public void CreatePages(int itemsAmount, int perPage)
        {
            // Ceiling division: 10 items at 4 per page gives 10/4 = 2 with remainder 2, so 3
            // pages, while 8 at 4 gives exactly 2. perPage must not be zero.
            _numberOfPages = itemsAmount % perPage == 0 ? itemsAmount / perPage : itemsAmount / perPage + 1;
            _rects = new RectTransform[_numberOfPages];
            _items = new UIPageItem[_numberOfPages];
            for (int i = 0; i < _numberOfPages; i++)
            {
                var pageItem = Instantiate(_itemPrefab);
                pageItem.SetParent(transform, false);
                _items[i] = pageItem.GetComponent<UIPageItem>();
            }
        }

        public void SetCurrentPage(int val)
        {
            _currentPage = val;
            for (int i = 0; i < _items.Length; i++)
            {
                // Pages count from 1 here: page 1 lights item 0, and a value of 0 leaves every
                // item inactive.
                _items[i].SetActiveFlag(_currentPage == i+1);
            }
        }

        public void OnSkinPointerUp(BaseEventData eventData)
        {
            var pointerData = eventData as PointerEventData;
            // A drag that ends to the right of where it started asks for the previous page, and
            // one that ends to the left asks for the next page. No horizontal movement raises
            // neither event.
            if (pointerData.pressPosition.x < pointerData.position.x)
            {
                if (OnPreviousPage != null)
                {
                    OnPreviousPage();
                }
            }
            else if (pointerData.pressPosition.x > pointerData.position.x)
            {
                if (OnNextPage != null)
                {
                    OnNextPage();
                }
            }
        }
    }
}
