using System;
using System.Threading;
using Game.Managers;
using Game.UI;
using Game.Ui;
using Game.User;
using Garmerel.Network;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The screens the menu's quest and statistics tabs and its start-up prompts open, on a player
// logged in to the lobby stand-in (the menu scene itself stays empty here).
[Collection("Backend")]
public class ScreensTests
{
    static void RunUntil(Func<bool> done)
    {
        for (var i = 0; i < 1000 && !done(); i++)
        {
            EngineLoop.Step(0.02f);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    static void TapWhenShown(string name)
    {
        var tapped = false;
        RunUntil(() => tapped = tapped || Device.Run("tap " + name) == "tapped " + name);
    }

    static void Login()
    {
        EngineLoop.Reset();
        Backend.Lobby.Start();
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("EventSystem", typeof(EventSystem)));
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("Canvas", typeof(Canvas)));
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("NetPool", typeof(NetPool)));
        var managers = new GameObject("GameThreadManager");
        managers.AddComponent<GameThreadManager>().DebugLoad = managers.AddComponent<DebugLogger>();
        RunUntil(() => GameThreadManager.Instance.IsGameFsmInited && GameThreadManager.Instance.CurrentState == "MenuScene");
        LocalData.Instance.SoundEnable = false;
    }

    static string LoggedWhile(Action act)
    {
        var logged = "";
        Application.LogCallback log = (message, stack, type) => logged += message + "\n";
        Application.logMessageReceived += log;
        act();
        Application.logMessageReceived -= log;
        return logged;
    }

    [Fact]
    public void QuestPanelListsTheDayAndItsCompletePanelClaimsTheDoneQuest()
    {
        Login();
        var credits = LocalData.Instance.SoftCurrency;
        var panel = (QuestPanel)UIManager.Instance.Init("QuestPanel");
        panel.SetNavigationController(new UIPanelNavigationController());
        panel.Load();
        Assert.Equal(3, panel.Items.Length);
        panel.Show();
        TapWhenShown("ApplyButton");
        RunUntil(() => LocalData.Instance.SoftCurrency == credits + 50);

        LocalData.Instance.SoftCurrency = 0;
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        RunUntil(() => LocalData.Instance.SoftCurrency == credits + 50);
        Assert.Equal(2, LocalData.Instance.DailyQuests.Length);
    }

    [Fact]
    public void SummaryStatsPanelShowsLifetimeStatsAndTheTopHundred()
    {
        Login();
        var panel = (SummaryStatsPanel)UIManager.Instance.Init("SummaryStatsPanel");
        panel.Load();
        panel.Show();
        NetworkClientManager.Instance.StatsOnMasterServer("WiFi");
        NetworkClientManager.Instance.TopHundredOnMasterServer();
        RunUntil(() => Device.Run("screen").Contains("\"Meals\"\n  \"0\""));
        TapWhenShown("TopButton");
        RunUntil(() => Device.Run("screen").Contains("\"1\"\n  \"Player\""));
    }

    [Fact]
    public void RatePopupOpensTheStoreAndMovesItsShowTime()
    {
        Login();
        var popup = UIManager.Instance.Init("RatePopup");
        var logged = LoggedWhile(() =>
        {
            popup.Load("Rate");
            UIManager.Instance.PopupNavigationController.Push(popup);
            TapWhenShown("MarketButton");
            RunUntil(() => popup == null);
        });
        Assert.Contains("OpenURL: market://details?id=com.garmerel.balls", logged);
        Assert.True(LocalData.Instance.RatePopupShowTime > DateTime.Now.AddHours(500));
    }

    [Fact]
    public void AdPopupReportsItsViewAndClick()
    {
        Login();
        var popup = UIManager.Instance.Init("AdPopup");
        var logged = LoggedWhile(() =>
        {
            popup.Load(Resources.Load<Sprite>("ad_daily"));
            UIManager.Instance.PopupNavigationController.Push(popup);
            TapWhenShown("BannerButton");
            RunUntil(() => popup == null);
        });
        Assert.Contains("\"api\":\"ad\"", logged);
        Assert.Contains("\"action\":\"view\"", logged);
        Assert.Contains("\"action\":\"click\"", logged);
    }
}
