/*
 * A panel with two tabs: the player's own stats and a paged top-hundred rating list. It subscribes
 * to stats and top-hundred responses from EventManager on load and unsubscribes on destroy. The
 * first top-hundred reply builds pages of five entries each, as content rects placed at x 0 or
 * 2200. The page control's previous and next events slide neighbouring pages by 2200 units with
 * tweens. Show reactivates every page, and Hide deactivates all pages but the current one before
 * the pop transition plays.
 */
using DG.Tweening;

using Game.Managers;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.UI;

using UnityEngine;
using UnityEngine.UI;


public class SummaryStatsPanel : Panel
{
    [SerializeField]
    private RectTransform   _userStatsRect;
    [SerializeField]
    private RectTransform   _rateContentRoot;
    [SerializeField]
    private Transform       _contentPrefab;
    [SerializeField]
    private Transform       _itemPrefab;
    [SerializeField]
    private UIPageControl   _pageControl;

    private UITopStatItem[] _items;

    [Header("Tabs")]
    [SerializeField]
    private LiteButton      _userStatsBtn;
    [SerializeField]
    private LiteButton      _bestRateBtn;

    [Header("User stats")]
    [SerializeField]
    private Text    _gamesLabel;
    [SerializeField]
    private Text    _killsLabel;
    [SerializeField]
    private Text    _maxMassLabel;
    [SerializeField]
    private Text    _mealsLabel;
    [SerializeField]
    private Text    _magnetLabel;
    [SerializeField]
    private Text    _rockLabel;
    [SerializeField]
    private Text    _shieldLabel;
    [SerializeField]
    private Text    _stealthLabel;

    [SerializeField]
    private Transition      _uiTransition;

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);

        EventManager.OnStatsResponse       += OnStatsResponse;
        EventManager.OnTopHundredResponse  += OnTopResponse;

        _pageControl.OnPreviousPage += OnPreviousPage;
        _pageControl.OnNextPage     += OnNextPage;

        _userStatsBtn.OnClick   += OnUserStatsBtnClick;
        _bestRateBtn.OnClick    += OnBestRateBtnClick;

        // Pages come with the first top-hundred reply; until then Show and Hide find none.
        _pageControl.Rects = new RectTransform[0];

        // The panel opens on the user-stats tab.
        OnUserStatsBtnClick();

        _uiTransition.Initialize();
        // InitPushAnimation runs on every show, so the push animation is prepared again each time
        // rather than once here.
        OnShow += InitPushAnimation;
    }

    public override void Show(bool silent = false)
    {
        // The silent argument is ignored; the base call always receives false.
        base.Show(false);

        // Every page that the previous Hide switched off is switched back on.
        for(int i = 0; i < _pageControl.Rects.Length; ++i)
        {
            _pageControl.Rects[i].gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        EventManager.OnStatsResponse   -= OnStatsResponse;
        EventManager.OnTopHundredResponse -= OnTopResponse;

        _pageControl.OnPreviousPage -= OnPreviousPage;
        _pageControl.OnNextPage     -= OnNextPage;

        _userStatsBtn.OnClick -= OnUserStatsBtnClick;
        _bestRateBtn.OnClick  -= OnBestRateBtnClick;
    }

    private void InitPushAnimation()
    {
        _uiTransition.PreInitPush();
        PushAnimation = _uiTransition.Push;
    }

    public override void Hide()
    {
        for(int i = 0; i < _pageControl.Rects.Length; ++i)
        {
            // CurrentPage is 1-based while Rects is 0-based; for example, on page 3 only Rects[2]
            // stays active.
            if(_pageControl.CurrentPage - 1 != i)
            {
                _pageControl.Rects[i].gameObject.SetActive(false);
            }
        }

        PopAnimation = _uiTransition.Pop;

        base.Hide();
    }

    private void OnUserStatsBtnClick()
    {
        // The clicked tab button becomes unavailable, while the other tab is re-enabled and its
        // image toggle reset, so only the inactive tab can be pressed.
        _bestRateBtn.SetAvailableFlag(true);
        _bestRateBtn.GetComponent<ButtonImageToggle>().SetState(true);

        _pageControl.gameObject.SetActive(false);
        _rateContentRoot.gameObject.SetActive(false);
        _userStatsRect.gameObject.SetActive(true);

        _userStatsBtn.SetAvailableFlag(false);
    }

    private void OnBestRateBtnClick()
    {
        _userStatsBtn.SetAvailableFlag(true);
        _userStatsBtn.GetComponent<ButtonImageToggle>().SetState(true);

        _userStatsRect.gameObject.SetActive(false);
        _rateContentRoot.gameObject.SetActive(true);
        _pageControl.gameObject.SetActive(true);

        _bestRateBtn.SetAvailableFlag(false);
    }

    private void OnStatsResponse(string data)
    {
        MasterResponseData<StatsResponse> response = JsonUtility.FromJson<MasterResponseData<StatsResponse>>(data);

        _gamesLabel.text     = response.response.stats.games.ToString();
        _killsLabel.text     = response.response.stats.kills.ToString();
        // maxmass is multiplied by 100 and rounded for display; for example, 0.457 shows as 46.
        _maxMassLabel.text   = Mathf.RoundToInt(response.response.stats.maxmass * 100).ToString();
        _mealsLabel.text     = response.response.stats.meals.ToString();
        _magnetLabel.text    = response.response.stats.boosts.magnet.ToString();
        _rockLabel.text      = response.response.stats.boosts.rock.ToString();
        _shieldLabel.text    = response.response.stats.boosts.shield.ToString();
        _stealthLabel.text   = response.response.stats.boosts.stealth.ToString();
    }

    private void OnTopResponse(string data)
    {
        // The list is built only once; later top-hundred replies are ignored while _items exists.
        if(_items != null)
        {
            return;
        }

        MasterResponseData<TopHundredResponse> response = JsonUtility.FromJson<MasterResponseData<TopHundredResponse>>(data);
        int responseLength = response.response.top.Length;
        // Example: 23 entries at 5 per page start new pages at indices 0, 5, 10, 15 and 20, so
        // five content rects fill Rects[0] to Rects[4]. This relies on CreatePages sizing Rects to
        // at least that many pages.
        int countOnPage    = 5;

        _pageControl.CreatePages(responseLength, countOnPage);  

        Debug.Log("Stats panel pages number : " + _pageControl.NumberOfPages);

        _items = new UITopStatItem[responseLength];
        RectTransform contentRect = new RectTransform();
        int j = 0;
        for(int i = 0; i < responseLength; ++i)
        {
            if(i % countOnPage == 0)
            {
                contentRect = (RectTransform)Instantiate(_contentPrefab);
                contentRect.SetParent(_rateContentRoot, false);

                // The first page keeps its prefab position; every later page is placed 2200 units
                // to the right, where it waits until it is slid in.
                if(i != 0)
                {
                    contentRect.anchoredPosition = new Vector2(2200, contentRect.anchoredPosition.y);
                }

                _pageControl.Rects[j] = contentRect;
                j++;
            }

            Transform item = Instantiate(_itemPrefab);
            item.SetParent(contentRect, false);

            _items[i] = item.GetComponent<UITopStatItem>();

            // SetInfo receives the 0-based index i, not a 1-based rank.
            _items[i].SetInfo(i, 
                              response.response.top[i].nickname, 
                              response.response.top[i].rating,
                              response.response.top[i].maxmass);
        }

        // The page control numbers pages from 1.
        _pageControl.SetCurrentPage(1);
    }

    private void OnPreviousPage()
    {
        // Moves only when the current page is above 1. Over 0.4 seconds, the current page slides
        // to 2200 and the previous one slides to 0; for example, from page 2, Rects[1] goes to
        // 2200 and Rects[0] goes to 0.
        if(_pageControl.CurrentPage - 1 > 0)
        {
            _pageControl.Rects[_pageControl.CurrentPage - 1].DOAnchorPosX(2200, 0.4f);
            _pageControl.Rects[_pageControl.CurrentPage - 2].DOAnchorPosX(0, 0.4f);

            _pageControl.SetCurrentPage(_pageControl.CurrentPage - 1);
        }
    }

    private void OnNextPage()
    {
        // Moves only while a later page exists. For example, on page 2 of 5, Rects[1] slides to
        // -2200 and Rects[2] slides to 0, and the current page becomes 3.
        if((_pageControl.NumberOfPages) >= _pageControl.CurrentPage + 1)
        {
            _pageControl.Rects[_pageControl.CurrentPage - 1].DOAnchorPosX(-2200, 0.4f);
            _pageControl.Rects[_pageControl.CurrentPage].DOAnchorPosX(0, 0.4f);

            _pageControl.SetCurrentPage(_pageControl.CurrentPage + 1);
        }
    }
}
