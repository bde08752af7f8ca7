using System;
using Game.Managers;
using Game.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DeviceTests
{
    // An alert loaded by UIManager on a scene with an EventSystem and a "Canvas"; the start-up
    // stays off and the sound is off (no AudioManager sources here).
    static UIView Alert(Action ok)
    {
        EngineLoop.Reset();
        LocalData.Instance.SoundEnable = false;
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("Canvas", typeof(Canvas));
        Singleton<GameThreadManager>.Instance.enabled = false;
        var alert = Singleton<UIManager>.Instance.Init("AlertPopup");
        alert.Load("Title", "Text", ok);
        return alert;
    }

    [Fact]
    public void TapOnPopupButtonRunsItsHandlerAfterTheBounce()
    {
        var ran = false;
        Singleton<UIManager>.Instance.PopupNavigationController.Push(Alert(() => ran = true));
        Device.Run("wait 0.5");
        Assert.Equal("tapped OkButton", Device.Run("tap OkButton"));
        Assert.False(ran);
        Device.Run("wait 0.3");
        Assert.True(ran);
    }

    [Fact]
    public void TapOnHiddenViewIsRefused()
    {
        var ran = false;
        Alert(() => ran = true);
        Assert.StartsWith("OkButton not tapped: hidden", Device.Run("tap OkButton"));
        Device.Run("wait 0.3");
        Assert.False(ran);
    }
}
