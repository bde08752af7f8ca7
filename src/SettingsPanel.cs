/*
 * A settings screen with three toggles, for sound, music and quality, all stored in LocalData.
 * OnLoad wires the buttons, initializes the transition and hooks the push animation setup to the
 * show event. Show sets each toggle image from the stored flag. Each click flips its flag and
 * saves, and the music click also starts or stops the theme track.
 */
using Game.Managers;
using Game.User;
using Game.UI;
using UnityEngine;

public class SettingsPanel : Panel
{
    [SerializeField] private LiteButton _soundBtn;
    [SerializeField] private LiteButton _musicBtn;
    [SerializeField] private LiteButton _qualityBtn;

    [SerializeField] private Transition _uiTransition;

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);

        _soundBtn.OnClick += OnSoundBtnClick;
        _musicBtn.OnClick += OnMusicBtnClick;
        _qualityBtn.OnClick += OnQualityBtnClick;

        _uiTransition.Initialize();

        OnShow += InitPushAnimation;
    }

    /// <summary>
    /// PreInitPush runs before Push is assigned, just as in the other panels that use a Transition.
    /// </summary>
    private void InitPushAnimation()
    {
        _uiTransition.PreInitPush();
        PushAnimation = _uiTransition.Push;
    }

    public override void Show(bool silent = false)
    {
        base.Show(silent);

        // The toggle state is the opposite of the flag, so enabled music is passed as false.
        _musicBtn.GetComponent<ButtonDoubleImageToggle>().SetState(!LocalData.Instance.MusicEnable);
        _soundBtn.GetComponent<ButtonDoubleImageToggle>().SetState(!LocalData.Instance.SoundEnable);
        _qualityBtn.GetComponent<ButtonImageToggle>().SetState(!LocalData.Instance.HighQuality);
    }

    public override void Hide()
    {
        // The pop animation is assigned before base.Hide runs.
        PopAnimation = _uiTransition.Pop;
        base.Hide();
    }

    private void OnSoundBtnClick()
    {
        LocalData.Instance.SoundEnable = !LocalData.Instance.SoundEnable;
        LocalData.Instance.Save();
    }

    private void OnMusicBtnClick()
    {
        LocalData.Instance.MusicEnable = !LocalData.Instance.MusicEnable;

        // The new value of the flag decides the action. Turning music on plays "game_theme_3" at
        // volume 0.8, and turning it off stops that same track.
        if (LocalData.Instance.MusicEnable)
        {
            AudioManager.Instance.PlayMusic("game_theme_3", volume: 0.8f);
        }
        else
        {
            AudioManager.Instance.StopMusic("game_theme_3");
        }

        LocalData.Instance.Save();
    }

    private void OnQualityBtnClick()
    {
        LocalData.Instance.HighQuality = !LocalData.Instance.HighQuality;
        LocalData.Instance.Save();
    }
}
