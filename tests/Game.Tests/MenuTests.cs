/*
 * Plays the started game through Device commands as a returning player and checks the menu's
 * panels, tabs, popups and the requests it sends. OpenMenu is called first in every test: it
 * resets the engine loop, starts Backend.Lobby, pushes the rate and ad prompt times out of reach,
 * hooks Returning onto the first authorize reply, and hooks Log to collect messages into Sent. It
 * then starts the program and steps frames until the lobby panel is fully shown. Sent is static
 * and shared, so it is cleared on each OpenMenu. The "Backend" collection keeps these tests from
 * running in parallel with the other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.UI;
using Game.User;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils.Delegates.Shared;
using Xunit;

// The menu's jobs played through the device on the started game, as a returning player whose
// tutorials are done (a new one is sent into the tutorial match at once).
[Collection("Backend")]
public class MenuTests
{
    /// <summary>
    /// Filled by Log from the engine's log stream and read by the assertions. Lines beginning
    /// "----&gt;" are the ones matched against request names such as settings.setSkin.
    /// </summary>
    static readonly List<string> Sent = new List<string>();

    static void Returning(string json)
    {
        // Unhooks itself, so only the first authorize reply after OpenMenu has its tutorial state
        // overwritten.
        EventManager.OnAuthorizeResponse -= Returning;
        LocalData.Instance.SetTutorial(false, false, true, new int[0], false, true, new int[0]);
    }

    static void Log(string message, string stack, LogType type)
    {
        // Exceptions are kept as well, so a test that asserts every entry starts with "---->" also
        // proves that nothing threw.
        if (message.StartsWith("---->") || type == LogType.Exception) Sent.Add(message);
    }

    /// <summary>
    /// Each step advances the loop by one 1/60 s frame and sleeps 5 ms so the backend's replies can
    /// arrive. The limit is 1000 frames, about 16.7 simulated seconds.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (var i = 0; i < 1000 && !done(); i++)
        {
            EngineLoop.Step(1 / 60f);
            Thread.Sleep(5);
        }
        // Checked once more so that a timeout fails here and the test does not carry on with a
        // half-loaded menu.
        Assert.True(done());
    }

    /// <summary>
    /// Only the last command's output is returned, so callers that need the screen put "screen"
    /// last.
    /// </summary>
    static string Play(params string[] commands)
    {
        var output = "";
        foreach (var command in commands)
            output = Device.Run(command);
        return output;
    }

    static bool Shown(string view)
    {
        var o = GameObject.Find(view + "(Clone)");
        // A panel counts only at alpha exactly 1, so one still fading in or out reads as not
        // shown.
        return o != null && o.GetComponent<CanvasGroup>().alpha == 1f;
    }

    static void OpenMenu()
    {
        EngineLoop.Reset();
        Backend.Lobby.Start();
        // Who has just been shown the rate and ad prompts.
        LocalData.Instance.RatePopupShowTime = LocalData.Instance.AdPopupShowTime = DateTime.MaxValue;
        EventManager.OnAuthorizeResponse += Returning;
        Sent.Clear();
        // Removing the handler before adding it leaves exactly one subscription, however many
        // tests call OpenMenu. Removing a delegate that is not subscribed does nothing.
        Application.logMessageReceived -= Log;
        Application.logMessageReceived += Log;
        Program.Start();
        // Also waits for BlockSwipeHandle to clear, otherwise the first swipe a test sends could
        // be ignored.
        Until(() => UIMenuController.Instance != null && Shown("LobbyPanel") && !UIMenuController.Instance.BlockSwipeHandle);
    }

    [Fact]
    public void TabsSwipesAndCurrencyButtonsSwitchPanels()
    {
        OpenMenu();
        Play("tap RanksTab", "wait 1");
        Assert.True(Shown("RatingPanel"));
        Assert.False(Shown("LobbyPanel"));
        Play("tap ProfileTab", "wait 1");
        Assert.True(Shown("PlayerInfoPanel"));
        // Swiping right walks PlayerInfo, Lobby, Boost, Market; swiping left walks back the same
        // way.
        Play("swipe right", "wait 1");
        Assert.True(Shown("LobbyPanel"));
        Play("swipe right", "wait 1");
        Assert.True(Shown("BoostPanel"));
        Play("swipe right", "wait 1");
        Assert.True(Shown("MarketPanel"));
        Play("swipe left", "wait 1");
        Assert.True(Shown("BoostPanel"));
        Play("swipe left", "wait 1");
        Assert.True(Shown("LobbyPanel"));
        Play("tap HardCurrencyButton", "wait 1");
        Assert.True(Shown("MarketPanel"));
        Assert.False(Shown("LobbyPanel"));
    }

    [Fact]
    public void ATabsClickListenersTellASwipeFromATap()
    {
        OpenMenu();
        var bar = UIMenuController.Instance.MenuTabBar;
        var bySwipe = new List<bool>();
        // Records whether each click on the item tagged 3 came from a swipe.
        IntDelegate seen = tag => bySwipe.Add(bar.GetItem(tag).InvokeBySwipe);
        bar.GetItem(3).OnClick += seen;
        // Moves to item 3 by swipe order; the expected first entry, true, comes from this call.
        bar.SetCurrentSwipeIndex(bar.GetItem(3).SwipeOrder, true, true);
        Play("wait 1", "tap MainTab", "wait 1", "tap AbilitiesTab");
        // Unhooked before asserting, so the lambda does not outlive this test.
        bar.GetItem(3).OnClick -= seen;
        // The tap on MainTab adds nothing here; the later AbilitiesTab tap adds the false.
        Assert.Equal(new[] { true, false }, bySwipe);
    }

    [Fact]
    public void RanksListTheirAbilitiesAndAnAbilityOpensItsDetail()
    {
        OpenMenu();
        var screen = Play("tap RanksTab", "wait 1", "screen");
        Assert.Contains("\"Bronze\"", screen);
        Assert.Contains("\"Diamond\"", screen);
        // Splitting on the button text gives one more piece than there are occurrences, so the
        // count minus one must equal the number of abilities in the library.
        Assert.Equal(RemoteMutableData.abilitiesData.response.abilities.Length, screen.Split("button UIRatingBoostItem(Clone)").Length - 1);
        // Teleport, not owned: the level 1 fragments of its own rarity (rare, 8).
        screen = Play("tap UIRatingBoostItem(Clone) 5", "wait 1", "screen");
        Assert.Contains("[RankItemPanel(Clone)]", screen);
        Assert.Contains("\"Teleport\"", screen);
        Assert.Contains("\"0/8\"", screen);
        Assert.Contains("\"Cooldown\"", screen);
        screen = Play("tap RankItemBackButton", "wait 1", "screen");
        Assert.DoesNotContain("RankItemPanel", screen);
        Assert.Contains("[RatingPanel(Clone)]", screen);
    }

    [Fact]
    public void ProfileShowsStatsAndRewardsAndAnOwnedSkinIsChosen()
    {
        OpenMenu();
        LocalData.Instance.SetStatistics(4, 40, 8, 30, 0.5f, 2);
        // Makes skin 3 owned before the skin list is built.
        LocalData.Instance.Skins.Add(3);
        var screen = Play("tap ProfileTab", "wait 1", "screen");
        Assert.Contains("\"10\"", screen);
        Assert.Contains("\"50\"", screen);
        Assert.Contains("\"0/4000\"", screen);
        screen = Play("tap ChangeSkinButton", "wait 1", "screen");
        // At least one skin is listed as not interactable.
        Assert.Contains("button UISkinItem(Clone) [not interactable]", screen);
        // Exactly one skin is marked Selected.
        Assert.Single(screen.Split('\n'), l => l.Contains("\"Selected\""));
        // The topmost skin that can be tapped: yellow (3); the later ones are not owned.
        Play("tap UISkinItem(Clone)", "wait 1");
        Assert.Equal(3, LocalData.Instance.CurrentSkin);
        Assert.Equal(SkinItemList.GetColorById(3), LocalData.Instance.SkinColor);
        Assert.Contains(Sent, s => s.Contains("settings.setSkin") && s.Contains("\"id\":3"));
        // Choosing a skin closes the skin panel and returns to the profile.
        Assert.True(Shown("PlayerInfoPanel"));
        Assert.False(Shown("SkinPanel"));
    }

    [Fact]
    public void SettingsRefuseBadNicknamesAndKeepTheirChoices()
    {
        OpenMenu();
        // "ab" is too short, and tapping Close with it shows the error instead of closing.
        Play("tap SettingsButton", "wait 1", "type NicknameInput ab", "tap CloseButton", "wait 0.5");
        Assert.Contains("\"Name is too short\"", Play("screen"));
        // Seventeen letters are rejected as too long.
        Play("type NicknameInput abcdefghijklmnopq", "tap CloseButton", "wait 0.5");
        Assert.Contains("\"Name is too long\"", Play("screen"));
        // Typing "Hero 2" yields "Hero2"; the space is dropped on input.
        Assert.Equal("typed into NicknameInput: Hero2", Play("type NicknameInput Hero 2"));
        Play("tap MusicToggle", "wait 0.4", "tap QualityToggle", "wait 0.4", "tap ControlModeToggle", "wait 0.4", "tap SocialToggle", "wait 0.6");
        Assert.False(Social.Active.localUser.authenticated);
        Play("tap CloseButton", "wait 1");
        Assert.False(Shown("SettingsPopup"));
        // Read back from PlayerPrefs, which proves that closing the popup saved the choices.
        var saved = JsonUtility.FromJson<LocalData>(PlayerPrefs.GetString("LocalData"));
        Assert.Equal("Hero2", saved.Nickname);
        Assert.False(saved.MusicEnable);
        Assert.False(saved.HighQuality);
        Assert.Equal(2, saved.ControlsCode);
        // No exception was logged during the whole settings round.
        Assert.All(Sent, s => Assert.StartsWith("---->", s));
        Assert.Contains(Sent, s => s.Contains("settings.setNickname") && s.Contains("Hero2"));
        Assert.Contains(Sent, s => s.Contains("settings.setGesture") && s.Contains("\"id\":2"));
    }

    [Fact]
    public void LanguageSwitchReloadsTheLibraryAndTheMenu()
    {
        OpenMenu();
        try
        {
            // Taps the first entry of the language list; the next assert requires it to send a lib
            // request for locale "ru".
            Play("tap SettingsButton", "wait 1", "tap LanguageButton", "wait 1", "tap LanguageButton(Clone)");
            Assert.Contains(Sent, s => s.Contains("\"api\":\"lib\"") && s.Contains("\"locale\":\"ru\""));
            // Waits until the reloaded library has replaced the text and the menu has been built
            // again.
            Until(() => RemoteMutableData.localeData.response.locale.backBtn == "Назад" && UIMenuController.Instance != null);
            Assert.Contains("\"Способности\"", Play("wait 2", "screen"));
            Assert.Contains("\"Покинуть игру?\"", Play("key escape", "wait 1", "screen"));
        }
        finally
        {
            // Cleared even on failure, so later tests in the collection do not start in the
            // switched language.
            LocalData.Instance.Locale = null;
        }
    }

    [Fact]
    public void LibraryAboveTheGamesVersionOpensAnUpdateAlertThatEscapeKeeps()
    {
        OpenMenu();
        Assert.Null(GameObject.Find("AlertPopup(Clone)"));
        try
        {
            // A client version of 101 in the control data, reloaded into the Menu scene, makes the
            // update alert open.
            RemoteMutableData.controlData.response.control.client.androidVersion = 101;
            SceneManager.LoadScene("Menu");
            var screen = Play("wait 1", "key escape", "wait 1", "screen");
            Assert.Contains("\"A new version is available\"", screen);
            // Escape leaves the alert up and does not stack the leave-game confirm on top of it.
            Assert.DoesNotContain("ConfirmPopup", screen);
        }
        finally
        {
            // Restored in finally so that the other menu tests do not get the alert.
            RemoteMutableData.controlData.response.control.client.androidVersion = 1;
        }
    }

    [Fact]
    public void EscapeAtTheRootAsksToLeaveAndConfirmEndsTheGame()
    {
        OpenMenu();
        Assert.Contains("\"Leave the game?\"", Play("key escape", "wait 1", "screen"));
        Play("tap CancelButton", "wait 1");
        Assert.Null(GameObject.Find("ConfirmPopup(Clone)"));
        Play("key escape", "wait 1");
        // The confirm button's handler, run between frames: the game stops at once and would kill
        // its process at the end of the next frame, which this test does not run.
        var confirm = GameObject.Find("ConfirmButton").GetComponent<LiteButton>();
        ((VoidDelegate)typeof(UIButton).GetField("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(confirm))();
        Assert.False(GameThreadManager.Instance.IsAlive);
        EngineLoop.Reset();
    }

    [Fact]
    public void LobbyErrorReplyShowsItsAlert()
    {
        OpenMenu();
        // The lobby answers this upgrade request with an error reply, which the menu shows as an
        // alert.
        NetworkClientManager.Instance.ReportAbilityUpgrade("teleport");
        Until(() => Shown("AlertPopup"));
        Assert.Contains("\"Error\"", Play("screen"));
        Play("tap OkButton", "wait 1");
        // OK removes the alert object, not just hides it.
        Assert.Null(GameObject.Find("AlertPopup(Clone)"));
    }
}
