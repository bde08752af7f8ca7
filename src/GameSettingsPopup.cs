/*
 * Lets the player switch music, sound and graphics quality, storing each choice in LocalData.
 * Handlers are wired once in OnRegister, and each Load resets the toggles from the stored values.
 * Turning music on starts the game theme track and turning it off stops it. The quality setting
 * drives the level controller's bloom effect. Tapping the background block or the settings button
 * closes the popup.
 */
using Game.Managers;
using Game.Match;
using Game.UI;
using Game.User;

using Garmerel.Utils;

using UnityEngine;
using UnityEngine.UI;

public class GameSettingsPopup : Popup
{
    [SerializeField]
    private LiteToggleText  _musicToggle;
    [SerializeField]
    private LiteToggleText  _soundToggle;
    [SerializeField]
    private LiteToggleText  _qualityToggle;
    [SerializeField]
    private LiteButton      _settingsBtn;
    [SerializeField]
    private Button          _touchBlock;

    public override void OnRegister()
    {
        base.OnRegister();

        _touchBlock.onClick.AddListener(Close);
        _settingsBtn.OnClick += Close;

        _musicToggle.OnToggle += OnMusicToggle;
        _soundToggle.OnToggle += OnSoundToggle;
        _qualityToggle.OnToggle += OnQualityToggle;

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }

    public override void Load(params object[] options)
    {
        base.Load();

        // The toggles reflect LocalData on every load, so values changed elsewhere appear the next
        // time the popup opens.
        _musicToggle.SetState(LocalData.Instance.MusicEnable);
        _soundToggle.SetState(LocalData.Instance.SoundEnable);
        _qualityToggle.SetState(LocalData.Instance.HighQuality);
    }

    private void OnMusicToggle(bool isOn)
    {
        Debug.Log("Music : " + isOn);
        LocalData.Instance.MusicEnable = isOn;

        if(isOn)
        {
            Singleton<AudioManager>.Instance.PlayMusic("game_theme_3", null, 0.8f);
        }
        else
        {
            Singleton<AudioManager>.Instance.StopMusic("game_theme_3");
        }
    }

    private void OnSoundToggle(bool isOn)
    {
        Debug.Log("Sound : " + isOn);
        LocalData.Instance.SoundEnable = isOn;
    }

    private void OnQualityToggle(bool isOn)
    {
        Debug.Log("Quality : " + isOn);
        LocalData.Instance.HighQuality = isOn;

        // Bloom on the current match's level controller follows the quality flag immediately.
        FastSingleton<GMatch>.Instance.levelController.bloom.enabled = isOn;
        FastSingleton<GMatch>.Instance.levelController.bloom.enabled = isOn;
    }
}
