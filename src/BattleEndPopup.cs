/*
 * Shows the local player's end-of-match results and, when closed, switches the game state to the
 * menu scene. Button handlers and the push transition are set up once in OnRegister. Load fills
 * the labels from a MatchStatsData and a placement integer each time the popup is shown. Load also
 * hides the in-match UI and both touch tutorial markers.
 */
using Game.Match;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.UI;
using Garmerel.Utils;
using Game.Network.SerializableData;

using UnityEngine;
using UnityEngine.UI;

public class BattleEndPopup : Popup
{
    [SerializeField]
    private LiteButton      _continueBtn;
    [SerializeField]
    private LiteButton      _statsBtn;

    [SerializeField]
    private Text            _ratingLabel;
    [SerializeField]
    private Text            _rankLabel;
    [SerializeField]
    private Text            _placeLabel;
    [SerializeField]
    private Text            _killLabel;
    [SerializeField]
    private Text            _deathLabel;
    [SerializeField]
    private Text            _scoreLabel;
    [SerializeField]
    private Text            _energyLabel;

    public override void OnRegister()
    {
        base.OnRegister();

        _continueBtn.OnClick += Close;
        // The stats button calls the level controller's OpenStats directly, without going through
        // this popup.
        _statsBtn.OnClick    += FastSingleton<GMatch>.Instance.levelController.OpenStats;

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }
    public override void Load (params object[] options)
    {
        // The object stays inactive while the labels are filled and the match UI is hidden, and is
        // activated only at the end of Load.
        gameObject.SetActive(false);
        base.Load();

        MatchStatsData _jsonData = (MatchStatsData)options[0];
        // options[1] is the placement and is shown as is, without rounding.
        int _gamerow = (int)options[1];

        // Rating and xp are rounded to the nearest integer and wrapped in rich-text colour tags
        // after the localized caption; for example, a rating of 1523.6 becomes the caption
        // followed by <color=#7de611>1524</color>.
        _ratingLabel.text = RemoteMutableData.localeData.response.locale.battleEndRatingLabel + " <color=#7de611>" + Mathf.RoundToInt(_jsonData.rating) + "</color>";
        _rankLabel.text   = RemoteMutableData.localeData.response.locale.battleEndXpLabel + " <color=#ffdf40>" + Mathf.RoundToInt(_jsonData.xp) + "</color>";
        _placeLabel.text  = _gamerow.ToString();
        _killLabel.text   = _jsonData.kills.ToString();
        _deathLabel.text  = _jsonData.deaths.ToString();
        _scoreLabel.text  = Mathf.RoundToInt((float)_jsonData.score).ToString();
        _energyLabel.text = Mathf.RoundToInt(_jsonData.gainedmass).ToString();

        FastSingleton<GMatch>.Instance.levelController.uiGameController.HideUI();
        FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerTutorial1.enabled = false;
        FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerTutorial2.enabled = false;
        gameObject.SetActive(true);
    }

    protected override void OnClose()
    {
        base.OnClose();
        Singleton<GameThreadManager>.Instance.ChangeState("MenuScene");
    }
}
