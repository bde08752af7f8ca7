/*
 * Shows the end-of-round results on two tabs, user stats and best rate. OnLoad subscribes to the
 * stats response, wires the buttons, opens the user-stats tab, initializes the transition and
 * hooks InitPushAnimation to the show event. OnDestroy removes those subscriptions. When stats
 * arrive, OnStatsResponse parses the JSON, writes the current rating and currency, picks the place
 * icon, binds the rate items to this panel and fills the fourth rate item with the local player's
 * last game. Rate items can call UpdatePlayerInfo to fill the info score labels.
 */
using Game.Managers;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;

public class RoundOverPanel : Panel
{
    [SerializeField]
    private LiteButton _playBtn;

    [SerializeField]
    private LiteButton _questBtn;

    [SerializeField]
    private LiteButton _exitBtn;

    [SerializeField]
    private RectTransform _userStatsRect;

    [SerializeField]
    private RectTransform _bestRateRect;

    [Header("Tabs")]
    [SerializeField]
    private LiteButton _userStatsBtn;

    [SerializeField]
    private LiteButton _bestRateBtn;

    [Header("User stats")]
    [SerializeField]
    private Image _leaderboardIcon;

    [SerializeField]
    private Text _learedboardPositionLabel;

    [SerializeField]
    private Text _ratingCurrentLabel;

    [SerializeField]
    private Text _ratingGainedLabel;

    [SerializeField]
    private Text _currencyCurrentLabel;

    [SerializeField]
    private Text _currencyGainedLabel;

    [Header("Best rate")]

    public UILeaderboardRateItem[] RateItems;

    [SerializeField]
    private RectTransform _separatorRect;

    [SerializeField]
    private Text _ratingInfoScore;

    [SerializeField]
    private Text _massInfoScore;

    [SerializeField]
    private Text _killsInfoScore;

    [Header("Skin icons")]
    [SerializeField]
    private Sprite[] _ballImages;

    [Header("Leaderboard icons")]
    [SerializeField]
    private Sprite _firstPlaceIcon;

    [SerializeField]
    private Sprite _secondPlaceIcon;

    [SerializeField]
    private Sprite _thirdPlaceIcon;

    [SerializeField]
    private Sprite _otherPlaceIcon;

    [Space(10)]
    [SerializeField]
    private Transition _uiTransition;

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);

        EventManager.OnStatsResponse += OnStatsResponse;

        _exitBtn.OnClick += OnExitBtnClick;
        _playBtn.OnClick += OnPlayBtnClick;
        _userStatsBtn.OnClick += OnUserStatsBtnClick;
        _bestRateBtn.OnClick += OnBestRateBtnClick;

        // Every load starts on the user-stats tab.
        OnUserStatsBtnClick();

        _uiTransition.Initialize();

        // When the panel is shown, this prepares the push animation and writes the last-game
        // leaderboard place.
        OnShow += InitPushAnimation;
    }

    public override void Show(bool silent = false)
    {
        base.Show(false);
    }

    private void OnDestroy()
    {
        EventManager.OnStatsResponse -= OnStatsResponse;

        _exitBtn.OnClick -= OnExitBtnClick;
        _playBtn.OnClick -= OnPlayBtnClick;
        _userStatsBtn.OnClick -= OnUserStatsBtnClick;
        _bestRateBtn.OnClick -= OnBestRateBtnClick;
    }

    private void InitPushAnimation()
    {
		// PreInitPush runs before Push is assigned as the push animation.
		_uiTransition.PreInitPush ();
		PushAnimation = _uiTransition.Push;

        int leaderboardPlace = LocalData.Instance.LastGameLeaderboardPosition;
        _learedboardPositionLabel.text = leaderboardPlace.ToString();
    }

    public override void Hide()
    {
		// The pop animation is assigned before base.Hide runs.
		PopAnimation = _uiTransition.Pop;
		base.Hide();
    }

    private void OnExitBtnClick()
    {
        Root.NavigationController.Pop(animating: false);
    }

    private void OnPlayBtnClick()
    {
        // Play goes straight to a game server join through the network client manager.
        Singleton<NetworkClientManager>.Instance.JoinToGameServer();
    }

    /// <summary>
    /// Each tab handler shows its own rect, hides the other one, marks its own button unavailable
    /// and makes the other tab's button available again.
    /// </summary>
    private void OnUserStatsBtnClick()
    {
        _bestRateBtn.SetAvailableFlag(true);

        _bestRateBtn.GetComponent<ButtonImageToggle>().SetState(true);

        _bestRateRect.gameObject.SetActive(false);
        _userStatsRect.gameObject.SetActive(true);

        _userStatsBtn.SetAvailableFlag(false);
    }

    private void OnBestRateBtnClick()
    {
        _userStatsBtn.SetAvailableFlag(true);
        _userStatsBtn.GetComponent<ButtonImageToggle>().SetState(true);

        _userStatsRect.gameObject.SetActive(false);
        _bestRateRect.gameObject.SetActive(true);

        _bestRateBtn.SetAvailableFlag(false);
    }

    private void OnStatsResponse(string data)
    {
        // Parsed with JsonUtility, so the text has to match the MasterResponseData<StatsResponse>
        // shape, and any field that is absent keeps its default value.
        MasterResponseData<StatsResponse> package = JsonUtility.FromJson<MasterResponseData<StatsResponse>>(data);

        // The rating is rounded for display, so 1234.6 shows as 1235.
        _ratingCurrentLabel.text = Mathf.RoundToInt(LocalData.Instance.Rating).ToString();
        _currencyCurrentLabel.text = LocalData.Instance.SoftCurrency.ToString();

        SetLeaderboardIcon(LocalData.Instance.LastGameLeaderboardPosition);

        bool isLocalBest = false;

        // Every rate item gets this panel as its root controller, so it can call UpdatePlayerInfo.
        for (int i = 0; i < RateItems.Length; i++)
        {
            RateItems[i].SetRootController(this);
        }

        Debug.Log("Local player id : " + LocalData.Instance.LastGameSessionId);

        if (isLocalBest)
        {
            _separatorRect.gameObject.SetActive(false);
            RateItems[3].gameObject.SetActive(false);

            // Skips the last item and moves each of the others 100 units down in local y.
            for (int i = 0; i < RateItems.Length - 1; i++)
            {
                RectTransform itemRT = RateItems[i].GetComponent<RectTransform>();

                itemRT.localPosition = new Vector3(itemRT.localPosition.x, itemRT.localPosition.y - 100, itemRT.localPosition.z);
            }
        }
        else
        {
            // Index 3 holds the local player's row. It is filled with the last-game place, the
            // nickname, the current skin's sprite and the last-game stats from the response.
            RateItems[3].SetInfo(LocalData.Instance.LastGameLeaderboardPosition, LocalData.Instance.Nickname, GetImageBySkinId(LocalData.Instance.CurrentSkin));
            RateItems[3].SetAdditionalInfo(package.response.lastGame.rating, package.response.lastGame.gainedmass, package.response.lastGame.kills);
            // Selecting the row from code lets it push its details to the info labels.
            RateItems[3].OnSelectBtnClick();
        }
    }

    /// <summary>
    /// Finds the first sprite whose name is "ball" followed by the id, so id 7 matches "ball7". It
    /// returns null when no sprite matches.
    /// </summary>
    private Sprite GetImageBySkinId(int id)
    {
        Sprite img = null;

        for (int i = 0; i < _ballImages.Length; i++)
        {
            if (_ballImages[i].name == "ball" + id)
            {
                img = _ballImages[i];
                break;
            }
        }

        return img;
    }

    /// <summary>
    /// Places 1 to 3 get their own icons. Any other value, including 0 or a negative number, gets
    /// the other-place icon.
    /// </summary>
    private void SetLeaderboardIcon(int leaderboardPlace)
    {
        Sprite src = _otherPlaceIcon;
        switch (leaderboardPlace)
        {
            case 1:
                src = _firstPlaceIcon;
                break;
            case 2:
                src = _secondPlaceIcon;
                break;
            case 3:
                src = _thirdPlaceIcon;
                break;
        }

        _leaderboardIcon.sprite = src;
    }

    public void UpdatePlayerInfo(float rating, float mass, int kills)
    {
        _ratingInfoScore.text = Mathf.RoundToInt(rating).ToString();
        // Mass is scaled by 100 and rounded, so 0.123 shows as 12.
        _massInfoScore.text = Mathf.RoundToInt(mass * 100).ToString();
        _killsInfoScore.text = kills.ToString();
    }
}
