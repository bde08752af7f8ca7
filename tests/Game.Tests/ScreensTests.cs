/*
 * Builds the menu the same way the host does and checks the quest and statistics tabs and the
 * start-up rate and ad prompts. Login resets the loop, starts the lobby, keeps an EventSystem and
 * NetPool across scene loads, and steps until GameThreadManager's state machine reaches MenuScene.
 * OpenMenu then sets the tutorial flags and prompt times, registers a Menu scene builder that
 * instantiates the LeanTouch and UIMenuController prefabs, and loads that scene. Tests drive
 * everything through Device commands, stepping 0.02 s frames between them.
 */
using System;
using System.Threading;
using Game.Managers;
using Game.UI;
using Game.Ui;
using Game.User;
using Garmerel.Network;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The menu's quest and statistics tabs and its start-up prompts, on a player logged in to the
// lobby stand-in (the menu's roots are made here, as the host makes them).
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
        // The flag short-circuits the Or, so once a tap succeeds no further taps are sent while
        // waiting.
        RunUntil(() => tapped = tapped || Device.Run("tap " + name) == "tapped " + name);
    }

    static void Login()
    {
        EngineLoop.Reset();
        Backend.Lobby.Start();
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("EventSystem", typeof(EventSystem)));
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("NetPool", typeof(NetPool)));
        var managers = new GameObject("GameThreadManager");
        // The DebugLogger is given to the manager before its first frame, and the wait below
        // depends on that start-up.
        managers.AddComponent<GameThreadManager>().DebugLoad = managers.AddComponent<DebugLogger>();
        RunUntil(() => GameThreadManager.Instance.IsGameFsmInited && GameThreadManager.Instance.CurrentState == "MenuScene");
        LocalData.Instance.SoundEnable = false;
    }

    static string LoggedWhile(Action act)
    {
        var logged = "";
        // Gathers every message logged while act runs, one per line.
        Application.LogCallback log = (message, stack, type) => logged += message + "\n";
        Application.logMessageReceived += log;
        act();
        Application.logMessageReceived -= log;
        return logged;
    }

    // The menu of a player past the tutorials, with the rate and ad popups due or not.
    static void OpenMenu(bool rateDue, bool adDue, bool justReg = false)
    {
        Login();
        LocalData.Instance.SetTutorial(justReg, true, true, new int[0], true, true, new int[0]);
        // default(DateTime) is the minimum date, so the prompt is already due. MaxValue is never
        // reached, so the prompt never shows.
        LocalData.Instance.RatePopupShowTime = rateDue ? default(DateTime) : DateTime.MaxValue;
        LocalData.Instance.AdPopupShowTime = adDue ? default(DateTime) : DateTime.MaxValue;
        UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Boot/AudioManager")));
        // The builder runs on every load of Menu, including the reloads inside the tests.
        SceneManager.Register("Menu", () =>
        {
            foreach (var root in new[] { "Menu/LeanTouch", "Menu/UIMenuController" })
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/" + root));
        });
        SceneManager.LoadScene("Menu");
        RunUntil(() => Device.Run("screen").Contains("[LobbyPanel"));
    }

    [Fact]
    public void QuestsTabListsTheDayAndClaimsTheDoneQuest()
    {
        OpenMenu(false, false);
        var credits = LocalData.Instance.SoftCurrency;
        // The menu is loaded again, as after a match: the done quest waits for its claim.
        SceneManager.LoadScene("Menu");
        RunUntil(() => Device.Run("screen").Contains("[LobbyPanel"));
        TapWhenShown("QuestsTab");
        // The done quest shows 30/30 with its +50 reward, followed by the next quest at 0/3.
        RunUntil(() => Device.Run("screen").Contains("\"30/30\"\n  \"+50\"\n  \"Eat players\"\n  \"0/3\""));
        TapWhenShown("ApplyButton");
        RunUntil(() => LocalData.Instance.SoftCurrency == credits + 50);

        LocalData.Instance.SoftCurrency = 0;
        // The local credits are zeroed, then a fresh authorize must bring back the claimed 50,
        // which proves the lobby recorded the claim.
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        RunUntil(() => LocalData.Instance.SoftCurrency == credits + 50);
        Assert.Equal(2, LocalData.Instance.DailyQuests.Length);
    }

    [Fact]
    public void QuestsAllDoneCountDownTheHoursToTheNextOnes()
    {
        OpenMenu(false, false);
        LocalData.Instance.DailyQuests = new Game.Network.SerializableData.QuestData[0];
        // With no quests left and the next ones due in 30 minutes, the countdown must read 00:29
        // minutes once a moment has passed.
        LocalData.Instance.NextQuestTime = DateTime.Now.AddMinutes(30);
        SceneManager.LoadScene("Menu");
        RunUntil(() => Device.Run("screen").Contains("[LobbyPanel"));
        TapWhenShown("QuestsTab");
        RunUntil(() => Device.Run("screen").Contains(">00:29:"));
    }

    [Fact]
    public void StatisticsTabShowsLifetimeStatsAndTheTopHundred()
    {
        OpenMenu(false, false);
        TapWhenShown("StatisticsTab");
        // A player fresh from the lobby has zero meals.
        RunUntil(() => Device.Run("screen").Contains("\"Meals\"\n  \"0\""));
        TapWhenShown("TopButton");
        // The first row, whoever leads: other tests' players are in the lobby too.
        RunUntil(() => Device.Run("screen").Contains("\"Top\"\n  \"1\"\n  \""));
    }

    [Fact]
    public void DueRatePopupOpensTheStoreAndMovesItsShowTime()
    {
        OpenMenu(true, true);
        var logged = LoggedWhile(() =>
        {
            TapWhenShown("MarketButton");
            RunUntil(() => UnityEngine.Object.FindObjectOfType<RatePopup>() == null);
        });
        Assert.Contains("OpenURL: market://details?id=com.garmerel.balls", logged);
        // Visiting the store pushes the next rate prompt more than 500 hours ahead.
        Assert.True(LocalData.Instance.RatePopupShowTime > DateTime.Now.AddHours(500));
        // Only one prompt appears per start, even with both due.
        Assert.Null(UnityEngine.Object.FindObjectOfType<AdPopup>());
    }

    [Fact]
    public void DueAdPopupIsNotForANewPlayerAndReportsItsViewAndClick()
    {
        // The library's adPopupForNewUser is false.
        OpenMenu(false, true, true);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AdPopup>());
        var logged = LoggedWhile(() =>
        {
            // A second start as a player who is not new; the ad popup then shows, and tapping its
            // banner closes it.
            OpenMenu(false, true);
            TapWhenShown("BannerButton");
            RunUntil(() => UnityEngine.Object.FindObjectOfType<AdPopup>() == null);
        });
        // Both the view and the click are sent to the lobby's ad api.
        Assert.Contains("\"api\":\"ad\"", logged);
        Assert.Contains("\"action\":\"view\"", logged);
        Assert.Contains("\"action\":\"click\"", logged);
    }
}
