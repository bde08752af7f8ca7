/*
 * Asks the player to rate the game, with a caption taken from options[0] and three buttons:
 * cancel, a link to the remotely configured group page, and a link to the app's store page. Each
 * button closes the popup with the pop transition. When the popup object is destroyed, the next
 * show time is set to the server time plus the remotely configured hours and saved.
 */
using Game.Network.RuntimeData;
using Game.Managers;
using Game.UI;
using Game.User;

using Garmerel.Utils;
using Garmerel.Native.Crossplatform;

using UnityEngine;
using UnityEngine.UI;


public class RatePopup : Popup
{
    [SerializeField]
    private Text        _title;
    [SerializeField]
    private LiteButton  _cancelBtn;
    [SerializeField]
    private LiteButton  _vkGroupBtn;
    [SerializeField]
    private LiteButton  _marketBtn;

    public override void Load(params object[] options)
    {
        base.Load();

        _title.text = (string)options[0];

        _cancelBtn.OnClick  += OnCancelBtnClick;
        _vkGroupBtn.OnClick += OnVkGroupBtnClick;
        _marketBtn.OnClick  += OnMarketBtnClick;

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }

    private void OnDestroy()
    {
        RefreshShowTime();
    }

    private void OnCancelBtnClick()
    {
        PopAnimation = UiTransition.Pop;
        Close();
    }

    private void OnVkGroupBtnClick()
    {
        Debug.Log("OnVkGroupBtnClick");

        // The link is opened before the popup closes.
        Application.OpenURL(RemoteMutableData.controlData.response.control.client.vkGroupLink);

        PopAnimation = UiTransition.Pop;
        Close();
    }

    private void OnMarketBtnClick()
    {
        Debug.Log("OnMarketBtnClick");

        Application.OpenURL("market://details?id=com.garmerel.balls");

        PopAnimation = UiTransition.Pop;
        Close();
    }

    private void RefreshShowTime()
    {
        // Example: a ratePopupShowTime of 72 stores a show time three days after the current
        // server time; Save then persists it.
        LocalData.Instance.RatePopupShowTime = LocalData.Instance.ServerTime.AddHours(RemoteMutableData.controlData.response.control.client.ratePopupShowTime);

        LocalData.Instance.Save();
    }
}
