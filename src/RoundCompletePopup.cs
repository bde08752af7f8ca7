/*
 * Shows the player's final leaderboard place as a number plus a place-specific icon, and sends the
 * game to the menu scene when continue is pressed. The transition is initialized once at
 * registration. Each Load prepares the push animation again before assigning it. The continue
 * handler is removed when the object is destroyed.
 */
using Game.Managers;
using Game.UI;
using Game.Network.SerializableData;
using Game.Network.RuntimeData;

using Garmerel.Utils;

using UnityEngine;
using UnityEngine.UI;

public class RoundCompletePopup : Popup
{
    [SerializeField]
    private LiteButton      _continueBtn;

    [SerializeField]
    private Text            _leaderboardLabel;
    [SerializeField]
    private Image           _leaderboardIcon;

    private int             _leaderboardPosition;

    [Header("Leaderboard icons")]
    [SerializeField]
    private Sprite          _firstPlaceIcon;
    [SerializeField]
    private Sprite          _secondPlaceIcon;
    [SerializeField]
    private Sprite          _thirdPlaceIcon;
    [SerializeField]
    private Sprite          _otherPlaceIcon;

    public override void OnRegister()
    {
        base.OnRegister();
        UiTransition.Initialize();
    }

    public override void Load(params object[] options)
    {
        base.Load(options);

        // options[0] must be a boxed int giving the place.
        _leaderboardPosition = (int)options[0];

        SetLeaderboardIcon(_leaderboardPosition);
        _leaderboardLabel.text = _leaderboardPosition.ToString();

        _continueBtn.OnClick += OnContinueBtnClick;

        // Initialize ran at registration, while everything sat at its laid-out place.
        UiTransition.PreInitPush();
        PushAnimation = UiTransition.Push;
    }

    private void OnDestroy()
    {
        _continueBtn.OnClick -= OnContinueBtnClick;
    }

    /// <summary>
    /// Continue changes the game state directly rather than closing the popup.
    /// </summary>
    private void OnContinueBtnClick()
    {
        Singleton<GameThreadManager>.Instance.ChangeState("MenuScene");
    }

    private void SetLeaderboardIcon(int leaderboardPlace)
    {
        // Places 1, 2 and 3 get their own sprites. Any other value, including 0 or a negative
        // number, falls back to _otherPlaceIcon; for example, place 7 shows the other-place icon.
        Sprite place = _otherPlaceIcon;

        switch(leaderboardPlace)
        {
        case 1:
            place = _firstPlaceIcon;
            break;
        case 2:
            place = _secondPlaceIcon;
            break;
        case 3:
            place = _thirdPlaceIcon;
            break;
        default:
            break;
        }

        _leaderboardIcon.sprite = place;
    }


}
