/*
 * Shows an advertising banner whose sprite the caller passes in, and reports view and click events
 * for the first entry of the remote ad list to the master server. Either button closes the popup
 * with the pop transition. The banner button also opens that entry's link. When the popup object
 * is destroyed, the stored next show time is moved forward by the remotely configured number of
 * hours and saved locally.
 */
using Game.Network.RuntimeData;
using Game.Managers;
using Game.UI;
using Game.User;

using Garmerel.Utils;
using Garmerel.Native.Crossplatform;

using UnityEngine;
using UnityEngine.UI;


public class AdPopup : Popup
{
    [SerializeField]
    private Image       _bannerImage;
    [SerializeField]
    private LiteButton  _bannerBtn;
    [SerializeField]
    private LiteButton  _closeBtn;

    public override void Load(params object[] options)
    {
        base.Load();

        // options[0] must be a Sprite; a missing or differently typed argument throws here, before
        // any button handler is wired.
        _bannerImage.sprite = (Sprite)options[0];

        _closeBtn.OnClick  += OnCloseBtnClick;
        _bannerBtn.OnClick += OnBannerBtnClick;

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;

        // The view is reported only when the remote response holds at least one ad, and only the
        // first ad is ever used.
        if(RemoteMutableData.adData.response.ad.Length > 0)
        {
            Singleton<NetworkClientManager>.Instance.AdOnMasterServer(RemoteMutableData.adData.response.ad[0].id, "view");
        }
    }

    private void OnDestroy()
    {
        RefreshShowTime();
    }

    private void OnCloseBtnClick()
    {
        PopAnimation = UiTransition.Pop;
        Close();
    }

    private void OnBannerBtnClick()
    {
        PopAnimation = UiTransition.Pop;
        Close();

        if(RemoteMutableData.adData.response.ad.Length > 0)
        {
            // The accelerometer state is set to 0 before the URL is opened.
            DeviceInfo.SetAccelerometerState(0);
            Application.OpenURL(RemoteMutableData.adData.response.ad[0].url);

            Singleton<NetworkClientManager>.Instance.AdOnMasterServer(RemoteMutableData.adData.response.ad[0].id, "click");
        }
    }

    private void RefreshShowTime()
    {
        // Example: with an adPopupShowTime of 24, the stored show time becomes the current server
        // time plus 24 hours.
        LocalData.Instance.AdPopupShowTime = LocalData.Instance.ServerTime.AddHours(RemoteMutableData.controlData.response.control.client.adPopupShowTime);

        LocalData.Instance.Save();
    }
}
