/*
 * Nickname entry screen shown over the main canvas. Start fills the field with the stored nickname
 * and the header with locale text. OK validates the length; on failure it animates the placeholder
 * as a hint, and on success it stores the name in LocalData and PlayerPrefs, sends it to the
 * master server and closes. Back closes without saving. Closing slides the fields away, then hides
 * the nickname canvas and makes the main canvas visible and interactive again.
 */
using DG.Tweening;
using Game.Network;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Game.Managers;

public class NickNamePanel : MonoBehaviour {

	[SerializeField] private Text _headerText;
	[SerializeField] private InputField _nicknameInputField;
	[SerializeField] private Text _nicknamePlaceholder;
	[SerializeField] private Color _nicknameHintColor;
	[SerializeField] private Button _backBtn;
	[SerializeField] private Button _okButton;
    
    [SerializeField] private GameObject _mainCanvas;
    [SerializeField] private GameObject _fieldsWrapper;

    void Start () {
        _okButton.onClick.AddListener(OnOkButtonClick);
        _backBtn.onClick.AddListener(OnBackButtonClick);

        _nicknameInputField.text = LocalData.Instance.Nickname;

        _headerText.text = RemoteMutableData.localeData.response.locale.lobbyNamePlaceholder;
    }

    void OnDestroy() {
        _okButton.onClick.RemoveListener(OnOkButtonClick);
        _backBtn.onClick.RemoveListener(OnBackButtonClick);
    }

    void OnOkButtonClick() {
        if (!CheckNickname()) {
            ShowNicknameHint();
        }
        else {
            // The name is stored locally before NicknameOnMasterServer is called.
            LocalData.Instance.Nickname = _nicknameInputField.text;
            PlayerPrefs.SetString("nickname", _nicknameInputField.text);
            LocalData.Instance.Save();

            NetworkClientManager.Instance.NicknameOnMasterServer();

            HideNicknameCanvasAndShowMain();
        }
    }

    void OnBackButtonClick() {
        HideNicknameCanvasAndShowMain();
    }
    
    /// <summary>
    /// Accepts 3 to 16 characters inclusive, so "ab" fails and "abc" passes. Empty text shows the
    /// default placeholder. Text that is too short or too long is cleared so that the placeholder,
    /// set to the matching locale message, becomes visible.
    /// </summary>
    bool CheckNickname() {
        if (string.IsNullOrEmpty(_nicknameInputField.text)) {
            _nicknamePlaceholder.text = RemoteMutableData.localeData.response.locale.lobbyNamePlaceholder;
            return false;
        }
        else if (_nicknameInputField.text.Length < 3) {
            _nicknameInputField.text = string.Empty;
            _nicknamePlaceholder.text = RemoteMutableData.localeData.response.locale.lobbyNameTooShortPlaceholder;
            return false;
        }
        else if (_nicknameInputField.text.Length > 16) {
            _nicknameInputField.text = string.Empty;
            _nicknamePlaceholder.text = RemoteMutableData.localeData.response.locale.lobbyNameTooLongPlaceholder;
            return false;
        }

        return true;
    }

    void ShowNicknameHint() {
        float time = 0.13f;
        Sequence seq = DOTween.Sequence();

        // After a 0.05 s tint, the placeholder's scale pulses to 1.4, 0.8, 1.2 and back to 1, each
        // step lasting 0.13 s, for about 0.57 s in all.
        seq.Append(_nicknamePlaceholder.DOColor(_nicknameHintColor, .05f))
           .Append(_nicknamePlaceholder.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), time))
           .Append(_nicknamePlaceholder.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), time))
           .Append(_nicknamePlaceholder.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), time))
           .Append(_nicknamePlaceholder.transform.DOScale(new Vector3(1f, 1f, 1f), time));

        seq.Play();
    }

    void HideNicknameCanvasAndShowMain() {
        float time = 0.33f;

        Sequence seq = DOTween.Sequence();
        // Slides the field wrapper to local y 5000 over 0.33 s; the canvas swap waits until the
        // slide completes.
        seq.Append(_fieldsWrapper.transform.DOLocalMoveY(5000f, time).SetEase(Ease.InQuad))
           .Play()
           .OnComplete(() => {
                  UIMenuController.Instance._nicknameCanvas.SetActive(false);
                  _mainCanvas.GetComponent<CanvasGroup>().alpha = 1f;
                  _mainCanvas.GetComponent<CanvasGroup>().interactable = true;
                  _mainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;                
                  UIMenuController.Instance.LobbyPanel.CentralPanel.SetActive(true);
          });
    }

}
