/*
 * Lets the player change music, sound, quality, controls mode, sign-in and nickname, and opens the
 * language picker. OnRegister connects the controls to handlers that mostly write to LocalData,
 * and Load copies the stored values back into the controls. The nickname is checked when the popup
 * loads and again in CloseFlag, which saves and sends it only if it has 3 to 16 characters. Once
 * the pop animation finishes, CheckIfNeedActivateTutor may open the standby popup.
 */
using DG.Tweening;
using GooglePlayGames;
using Garmerel.Native.Crossplatform;
using Garmerel.Utils;
using Game.Managers;
using Game.UI;
using Game.User;
using Game.Network.RuntimeData;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : Popup {
    [SerializeField] private LiteToggleText _musicToggle;
    [SerializeField] private LiteToggleText _soundToggle;
    [SerializeField] private LiteToggleText _qualityToggle;
    [SerializeField] private LiteToggleText _noticeToggle;
    [SerializeField] private LiteToggleText _socialToggle;
    [SerializeField] private LiteToggleText _controlsModeToggle;
    [SerializeField] private LiteButton _languageButton;
    [SerializeField] private Button _touchBlock;
    [SerializeField]private LiteButton _settingsBtn;

    [SerializeField] private InputField _nicknameField;
    [SerializeField] private Text _nicknamePlaceholder;
    [SerializeField] private Color _nicknameHintColor;
    [SerializeField] private Text _platformIdLabel;

    public override void OnRegister() {
        base.OnRegister();

        // The touch-blocking button and the settings button both close the popup.
        _touchBlock.onClick.AddListener(Close);
        _settingsBtn.OnClick += Close;
        _musicToggle.OnToggle += OnMusicToggle;
        _soundToggle.OnToggle += OnSoundToggle;
        _qualityToggle.OnToggle += OnQualityToggle;
        _noticeToggle.OnToggle += OnNoticeToggle;
        _socialToggle.OnToggle += OnSocialToggle;
        _controlsModeToggle.OnToggle += OnControlsModeToggle;
        _languageButton.OnClick += OnSwitchLanguageClick;

        // Initialize runs before Push is read, because the transitions shown here build their Push
        // sequence from values that Initialize stores.
        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
        OnAfterPopAnimationComplete += CheckIfNeedActivateTutor;
    }

    public override void Load(params object[] options) {
        base.Load();
        
        _musicToggle.SetState(LocalData.Instance.MusicEnable);
        _soundToggle.SetState(LocalData.Instance.SoundEnable);
        _qualityToggle.SetState(LocalData.Instance.HighQuality);
        // Shows the live sign-in state, not a stored setting.
        _socialToggle.SetState(Social.Active.localUser.authenticated);
        // A stored code of 1 shows the toggle off, and any other value shows it on;
        // OnControlsModeToggle writes 2 for on and 1 for off.
        _controlsModeToggle.SetState(LocalData.Instance.ControlsCode != 1);
        _nicknameField.text = LocalData.Instance.Nickname;
        CheckNickname();
        _platformIdLabel.text = SharedPrefs.UniqueId;
        _languageButton.GetComponentInChildren<Text>().text = Garmerel.Utils.Extensions.GetLocale().FirstLetterToUpper();
    }

    /// <summary>
    /// Runs the same three checks as CloseFlag but only updates the field and hint, with no save.
    /// Lengths 3 to 16 pass as they are; "ab" (2 characters) is cleared and gets the too-short
    /// placeholder.
    /// </summary>
    private void CheckNickname() {
        var locale = RemoteMutableData.localeData.response.locale;

        if (string.IsNullOrEmpty(_nicknameField.text)) {
            _nicknamePlaceholder.text = locale.lobbyNamePlaceholder;
            ShowNicknameHint();
            return;
        }

        if (_nicknameField.text.Length < 3) {
            _nicknameField.text = string.Empty;
            _nicknamePlaceholder.text = locale.lobbyNameTooShortPlaceholder;
            ShowNicknameHint();
            return;
        }

        if (_nicknameField.text.Length > 16) {
            _nicknameField.text = string.Empty;
            _nicknamePlaceholder.text = locale.lobbyNameTooLongPlaceholder;
            ShowNicknameHint();
            return;
        }
    }

    /// <summary>
    /// For an empty or out-of-range nickname, returns false after clearing the field where needed
    /// and showing the hint; it returns true only after a 3–16 character name is stored.
    /// </summary>
    public override bool CloseFlag() {
        var locale = RemoteMutableData.localeData.response.locale;

        if (string.IsNullOrEmpty(_nicknameField.text)) {
            _nicknamePlaceholder.text = locale.lobbyNamePlaceholder;
            ShowNicknameHint();
            return false;
        }

        if (_nicknameField.text.Length < 3) {
            _nicknameField.text = string.Empty;
            _nicknamePlaceholder.text = locale.lobbyNameTooShortPlaceholder;
            ShowNicknameHint();
            return false;
        }

        if (_nicknameField.text.Length > 16) {
            _nicknameField.text = string.Empty;
            _nicknamePlaceholder.text = locale.lobbyNameTooLongPlaceholder;
            ShowNicknameHint();
            return false;
        }

        // The name goes to LocalData and the "nickname" PlayerPrefs key, and LocalData is saved,
        // before the two master-server calls, which take no arguments.
        LocalData.Instance.Nickname = _nicknameField.text;
        PlayerPrefs.SetString("nickname", _nicknameField.text);
        LocalData.Instance.Save();
        NetworkClientManager.Instance.NicknameOnMasterServer();
        NetworkClientManager.Instance.GestureOnMasterServer();

        return true;
    }

    /// <summary>
    /// Turns the placeholder to the hint color in 0.05 s, then scales it to 1.4, 0.8, 1.2 and back
    /// to 1, each step 0.13 s, for 0.57 s in all. The color is never set back.
    /// </summary>
    private void ShowNicknameHint() {
        const float d = 0.13f;
        var uiSequence = DOTween.Sequence();

        uiSequence.Append(_nicknamePlaceholder.DOColor(_nicknameHintColor, 0.05f));
        uiSequence.Append(_nicknamePlaceholder.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), d));
        uiSequence.Append(_nicknamePlaceholder.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), d));
        uiSequence.Append(_nicknamePlaceholder.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), d));
        uiSequence.Append(_nicknamePlaceholder.transform.DOScale(new Vector3(1f, 1f, 1f), d));
        uiSequence.Play();
    }

    private void OnMusicToggle(bool isOn) {
        Debug.Log("Music : " + isOn);
        LocalData.Instance.MusicEnable = isOn;

        if (isOn) {
            AudioManager.Instance.PlayMusic("game_theme_3",null , 0.8f);
        } else {
            AudioManager.Instance.StopMusic("game_theme_3");
        }
    }

    private void OnSoundToggle(bool isOn) {
        LocalData.Instance.SoundEnable = isOn;
        Debug.Log("Sound : " + isOn);
    }

    private void OnQualityToggle(bool isOn) {
        Debug.Log("Quality : " + isOn);
        LocalData.Instance.HighQuality = isOn;
    }

    private void OnNoticeToggle(bool isOn) {
    }

    /// <summary>
    /// Acts only when the toggle disagrees with the sign-in state: turning it on while signed out
    /// starts authentication, and turning it off while signed in signs out. The two other cases
    /// return unchanged.
    /// </summary>
    private void OnSocialToggle(bool isOn) {
        if (Social.Active.localUser.authenticated) {
            if (isOn) return;
            PlayGamesPlatform.Instance.SignOut();
        }
        else {
            if (!isOn) return;
            PlayGamesPlatform.Instance.Authenticate(success => {
                // The callback can arrive after the popup is gone; Unity's == null is true for a
                // destroyed toggle, so these checks skip a destroyed or inactive toggle.
                if (_socialToggle == null) return;
                if (!_socialToggle.isActiveAndEnabled) return;
                // A failed sign-in sets the toggle back to off, and success leaves it on.
                if (!success) _socialToggle.SetState(success);
                Debug.LogFormat("google login {0} / {1}", success, Social.Active.localUser.authenticated);
            });
        }
    }

    private void OnControlsModeToggle(bool isOn) {
        LocalData.Instance.ControlsCode = isOn ? 2 : 1;
    }

    private void CheckIfNeedActivateTutor() {
        if (TutorialManager.Instance.IsGameTutorialAvailible()) {
            // Load receives no third option, so StandbyPopup.Load sets no confirm action here.
            StandbyPopup popup = (StandbyPopup)UIManager.Instance.Init("StandByPopup");

            string cashedTitle = RemoteMutableData.localeData.response.locale.standbyTitleLabel;
            string cashedDescription = RemoteMutableData.localeData.response.locale.standbyDescriptionLabel;
            popup.Load(cashedTitle, cashedDescription);

            UIManager.Instance.PopupNavigationController.Push(popup);
        }
    }

    private void OnSwitchLanguageClick() {
        LanguagePopup popup = (LanguagePopup)UIManager.Instance.Init("LanguagePopup");
        popup.Load();
        UIManager.Instance.PopupNavigationController.Push(popup);
    }
}
