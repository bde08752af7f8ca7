/*
 * Shows the local player's result after a game. The leaderboard position is set each time the
 * panel appears, and gained mass and kills are set when a stats response arrives. The play button
 * asks to join a game server, and exit pops the panel.
 */
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using UnityEngine;
using UnityEngine.UI;
using Game.UI;

public class KilledByPanel :   Panel {
    [SerializeField] private LiteButton _playBtn;
    [SerializeField] private LiteButton _questBtn;
    [SerializeField] private LiteButton _exitBtn;

    [SerializeField] private Text _leaderboardPosLabel;
    [SerializeField] private Text _massLabel;
    [SerializeField] private Text _killsLabel;

    [SerializeField] private Image _enemySkinIcon;
    [SerializeField] private Text _enemyNicknameLabel;
    [SerializeField] private Text _enemyRatingLabel;

    [SerializeField] private Game.UI.Transition _uiTransition;
    [Header("Items images")]
    [SerializeField] private Sprite[] _ballImages;


    protected override void OnLoad(params object[] options) {
        base.OnLoad(options);
        EventManager.OnStatsResponse += OnStatsResponse;
        _exitBtn.OnClick += OnExitBtnClick;
        _playBtn.OnClick += OnPlayBtnClick;


        _uiTransition.Initialize();

        // Runs on each show, preparing the push transition and refreshing the position label.
        OnShow += InitPushAnimation;
    }

    private void OnDestroy() {
        EventManager.OnStatsResponse -= OnStatsResponse;
        _exitBtn.OnClick -= OnExitBtnClick;
        _playBtn.OnClick -= OnPlayBtnClick;
       
    }

    private void OnExitBtnClick() {
        Root.NavigationController.Pop(false, false);
    }

    private void OnPlayBtnClick() {
        Garmerel.Utils.Singleton<NetworkClientManager>.Instance.JoinToGameServer();
    }

    private void InitPushAnimation()
    {
        _uiTransition.PreInitPush();
        PushAnimation = _uiTransition.Push;

        _leaderboardPosLabel.text = Game.User.LocalData.Instance.LastGameLeaderboardPosition.ToString();
    }

    public override void Hide()
    {
        // Set before base.Hide so that hiding uses the transition's pop animation.
        PopAnimation = _uiTransition.Pop;
        base.Hide();
    }

    private void OnStatsResponse(string data) {
        MasterResponseData<StatsResponse> response = JsonUtility.FromJson<MasterResponseData<StatsResponse>>(data);
        // Gained mass is scaled by 100 and rounded, e.g. 0.456 shows as 46.
        _massLabel.text = Mathf.RoundToInt(response.response.lastGame.gainedmass * 100).ToString();
        _killsLabel.text = response.response.lastGame.kills.ToString();
    }

}
