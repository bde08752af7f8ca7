/*
 * Shows one player in the round-over rating list and acts like a radio button within the
 * RoundOverPanel's RateItems. Clicking a row marks its toggle and fades its node image in. It also
 * fades out and unmarks every other marked row in the panel's array, then sends this row's rating,
 * mass and kills to the panel. SetRootController and SetAdditionalInfo must be called before a
 * click, because the handler reads the panel and the stored stats.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

using Game.Network;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;
using Game.Managers;


using Garmerel.Utils;
using Game.UI;
using Utils.Optimizations;
using Game.User;

public class UILeaderboardRateItem : MonoBehaviour
{
    [SerializeField] private Text _orderLabel;
    [SerializeField] private Text _nicknameLabel;
    [SerializeField] private Image _ballIcon;
    [SerializeField] private LiteButton _selectBtn;
    [SerializeField] private ButtonImageToggle _btnImageToggle;
    [SerializeField] private Image _nodeImage;
    
    private RoundOverPanel _roundOverPanel;

    /// <summary>
    /// Stats stored by SetAdditionalInfo and passed unchanged to RoundOverPanel.UpdatePlayerInfo
    /// when this row is selected.
    /// </summary>
    private float _playerRating;
    private float _playerMass;
    private int _playerKills;

    #region Unity lifecycle
    private void Awake()
    {
        _selectBtn.OnClick += OnSelectBtnClick;
    }

    private void OnDestroy()
    {
        _selectBtn.OnClick -= OnSelectBtnClick;
    }
    #endregion

    #region Public Methods
    public void SetRootController(RoundOverPanel rootController)
    {
        _roundOverPanel = rootController;
    }

    public void SetInfo(int order, string nickname, Sprite ballImage)
    {
        _orderLabel.text = order.ToString();
        _nicknameLabel.text = nickname;
        _ballIcon.sprite = ballImage;
    }

    public void SetAdditionalInfo(float playerRating, float playerMass, int playerKills)
    {
        _playerRating = playerRating;
        _playerMass = playerMass;
        _playerKills = playerKills;
    }

    public void OnSelectBtnClick()
    {
        // Within this handler, SetState(false) marks the selected row and SetState(true) clears
        // the others. That is why the loop below looks for rows whose IsOff is false.
        if (_btnImageToggle.IsOff)
            _btnImageToggle.SetState(false);
        
        // The fade-in waits 0.2 s, which is as long as the fade-out that other rows start below.
        _nodeImage.DOFade(1, .2f).SetDelay(.2f).Play();

        for (int i = 0; i < _roundOverPanel.RateItems.Length; i++)
        {
            // Private fields of other rows can be read here because they are the same class. The
            // selected row is skipped, so only previously marked rows are cleared.
            if (!_roundOverPanel.RateItems[i]._btnImageToggle.IsOff && _roundOverPanel.RateItems[i] != this)
            {
                _roundOverPanel.RateItems[i]._nodeImage.DOFade(0, .2f).Play();
                _roundOverPanel.RateItems[i]._btnImageToggle.SetState(true);
            }
        }

        _roundOverPanel.UpdatePlayerInfo(_playerRating, _playerMass, _playerKills);
    }
    #endregion
}
