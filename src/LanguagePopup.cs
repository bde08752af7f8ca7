/*
 * Builds one toggle button for each entry in the locally stored language dictionary. The buttons
 * are placed under a content root and joined into that root's ToggleGroup. Each button keeps the
 * dictionary key as its request parameter and shows the value as its caption. Close handlers are
 * added on register and removed on unregister.
 */
using System.Collections.Generic;

using Game.Match;
using Game.Network.RuntimeData;
using Game.UI;
using Game.User;

using Garmerel.Utils;

using UnityEngine;
using UnityEngine.UI;

public class LanguagePopup : Popup
{
    [SerializeField]
    private LiteButton      _settingsBtn;
    [SerializeField]
    private Button          _touchBlock;
    [SerializeField]
    private ScrollRect      _scrollArea;
    [SerializeField]
    private GameObject      _languageButtonPrefab;
    [SerializeField]
    private RectTransform   _contentRoot;
    [SerializeField]
    private Sprite[]        _countryFlags;
    [SerializeField]
    private LiteButton      _backBtn;

    public Dictionary<string, string> languageDictionary = new Dictionary<string, string>();

    public override void OnRegister()
    {
        base.OnRegister();

        _touchBlock.onClick.AddListener(Close);
        _settingsBtn.OnClick += Close;
        _backBtn.OnClick += Close;
    }

    public override void OnUnregister()
    {
        base.OnUnregister();

        _touchBlock.onClick.RemoveListener(Close);
        _settingsBtn.OnClick -= Close;
        _backBtn.OnClick -= Close;
    }

    public override void Load(params object[] options)
    {
        base.Load();

        // The back button caption comes from the remote locale data.
        _backBtn.GetComponentInChildren<Text>().text = RemoteMutableData.localeData.response.locale.backBtn;

        // i pairs each dictionary entry with a flag by position. _countryFlags therefore needs at
        // least as many sprites as there are languages, ordered to match the dictionary's
        // enumeration order.
        int i = 0;
        foreach (KeyValuePair<string, string> keyValue in LocalData.Instance.LanguageDictionary)
        {
            LanguageButton newButton = Instantiate(_languageButtonPrefab, _contentRoot).GetComponent<LanguageButton>();
            newButton.GetComponent<Toggle>().group = _contentRoot.GetComponent<ToggleGroup>();
            newButton.requestParameter = keyValue.Key;
            newButton.buttonText.text = keyValue.Value;
            newButton.countryFlag.sprite = _countryFlags[i];
            i++;
        }
    }
}
