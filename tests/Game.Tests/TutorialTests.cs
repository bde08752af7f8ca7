/*
 * Plays the game and lobby tutorials and the nickname panel through Device against Backend.Lobby
 * and Backend.Arena, and checks the steps recorded and the requests sent. Open resets the loop,
 * starts both servers, optionally rewrites the player's state on the first authorize reply, hooks
 * Log, and starts the program. Until counts simulated time in 0.1 s waits, and on failure reports
 * the current screen. Menu closes any rate or ad prompt while waiting for the menu to show a text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.User;
using UnityEngine;
using Xunit;

// The tutorials (job 19) and the nickname panel after them (job 18), played through the device
// against the lobby and game server stand-ins.
[Collection("Backend")]
public class TutorialTests
{
    static readonly List<string> Sent = new List<string>();

    static void Log(string message, string stack, LogType type)
    {
        // Locked because log messages can come from other threads while a test reads the list.
        if (message.StartsWith("---->")) lock (Sent) Sent.Add(message);
    }

    static void Until(Func<bool> done, float seconds = 15)
    {
        // Each pass waits 0.1 s of game time; the default limit is 15 s.
        for (var t = 0f; t < seconds && !done(); t += 0.1f)
            Device.Run("wait 0.1");
        Assert.True(done(), Screen());
    }

    static string Screen() => Device.Run("screen");

    static void Play(params string[] commands) => Array.ForEach(commands, c => Device.Run(c));

    /// <summary>Waits for the menu to show the text and take taps, closing the rate and ad prompts.</summary>
    static void Menu(string shown) => Until(() =>
    {
        var screen = Screen();
        foreach (var prompt in new[] { "[RatePopup(Clone)]", "[AdPopup(Clone)]" })
            if (screen.Contains(prompt)) Play(prompt == "[AdPopup(Clone)]" ? "tap CloseButton" : "tap CancelButton", "wait 1");
        // No " [" marker, such as " [not interactable]", means every shown control takes taps.
        return screen.Contains(shown) && !screen.Contains(" [");
    }, 20);

    /// <summary>Starts the game; the authorize reply is then handed to onAuthorize (null: a new player as the lobby has it).</summary>
    static void Open(Action onAuthorize)
    {
        EngineLoop.Reset();
        Backend.Lobby.Start();
        Backend.Arena.Start();
        // Touching the instance creates LocalData before the program starts.
        _ = LocalData.Instance;
        Utils.Delegates.Shared.StringDelegate hook = null;
        // Unhooks itself so that only the first authorize reply runs onAuthorize.
        hook = json => { EventManager.OnAuthorizeResponse -= hook; onAuthorize(); };
        // With null nothing is hooked, and the player stays as the lobby sent it: new.
        if (onAuthorize != null) EventManager.OnAuthorizeResponse += hook;
        lock (Sent) Sent.Clear();
        Application.logMessageReceived -= Log;
        Application.logMessageReceived += Log;
        Program.Start();
    }

    [Fact]
    public void TheFirstMatchTeachesTurningAndTheAbilityAndTheLobbyRecordsEachStep()
    {
        Open(null);
        Until(() => TutorialManager.Instance.CurrenGameTask == EGameTutorialTask.TurnLeft, 20);
        Play("wait 1");
        Assert.Contains(RemoteMutableData.localeData.response.locale.turnLeftTutorialTask, Screen());
        // Holds the left side of the screen for 1.5 s to turn left, then the right side to turn
        // right.
        Device.Run("touch 100 540 1.5");
        Until(() => TutorialManager.Instance.CurrenGameTask == EGameTutorialTask.TurnRight);
        Device.Run("touch 1800 540 1.5");
        Until(() => TutorialManager.Instance.CurrenGameTask == EGameTutorialTask.UseAbility);
        Until(() => Screen().Contains("button RightAbility\n"));
        Device.Run("tap RightAbility");
        Until(() => LocalData.Instance.Tutor.gameTutorialFinished, 8);
        // Each of the three match tasks is recorded as a step, in order.
        Assert.Equal(new[] { 6, 7, 8 }, LocalData.Instance.Tutor.gameTutorialSteps);
        // The match's end hands over to the first lobby task.
        Assert.Equal(ELobbyTutorialTask.ClickAbilitiesButton, TutorialManager.Instance.CurrentLobbyTask);
    }

    [Fact]
    public void TheLobbyTutorialPointsAtTheAbilityItsUpgradeAndItsUseThenPlayAsksForANicknameAndJoinsWithIt()
    {
        Open(() =>
        {
            // Where the tutorial match leaves a new player, told to the lobby too (the end first, so
            // that no reply in between has the menu start that match).
            NetworkClientManager.Instance.ReportTutorialComplete("game");
            foreach (var step in new[] { 6, 7, 8 }) NetworkClientManager.Instance.ReportLobbyTutorialStep("game", step);
            LocalData.Instance.SetTutorial(true, true, true, new[] { 6, 7, 8 }, false, false, new int[0]);
            TutorialManager.Instance.CurrenGameTask = EGameTutorialTask.Completed;
            TutorialManager.Instance.CurrentLobbyTask = ELobbyTutorialTask.ClickAbilitiesButton;
        });
        Menu("button AbilitiesTab\n  \"Abilities\"\n  \"Tap here\"");
        // Lets the pointer settle before the first tap.
        Device.Run("wait 2.5");
        var steps = new[] { "tap AbilitiesTab", "tap UIBoostItem(Clone) 2", "tap UpgradeButton", "tap UpgradeOkButton", "tap UseAbilityButton", "tap RightSlot" };
        // After each tap the next pointed control must be shown with "Tap here" within three lines
        // of it. No check follows the upgrade confirm (null) or the final RightSlot tap.
        var pointed = new[] { "\"Sonic\"", "\"Upgrade\"", null, "\"Use\"", "button RightSlot" };
        for (var i = 0; i < steps.Length; i++)
        {
            Assert.StartsWith("tapped", Device.Run(steps[i]));
            Device.Run("wait 1.5");
            if (i < pointed.Length && pointed[i] != null)
                Assert.Matches(pointed[i] + "\n(  \".*\n){0,3}  \"Tap here\"", Screen());
        }
        Until(() => LocalData.Instance.Tutor.lobbyTutorialFinished, 8);
        // The four lobby steps are recorded in order, and the ability ends up in the right hand.
        Assert.Equal(new[] { 1, 2, 3, 4 }, LocalData.Instance.Tutor.lobbyTutorialSteps);
        Assert.Equal("sonic", LocalData.Instance.RightHandAbility);

        Play("tap MainTab", "wait 1", "tap PlayButton", "wait 1");
        // Play opens the nickname panel instead of starting a match.
        Assert.Contains("[NickNamePanel]", Screen());

        // Past both tutorials the player is no longer just registered: the chosen name is kept.
        Play("type NicknameInput Chosen", "tap OkButton", "wait 1", "tap PlayButton");
        // The join request carries the name that was just chosen.
        Until(() => { lock (Sent) return Sent.Exists(m => m.Contains("\"api\":\"join\"") && m.Contains("\"nickname\":\"Chosen\"")); });
    }

    [Fact]
    public void TheNicknamePanelRefusesAShortNameAndSavesAndSendsAGoodOne()
    {
        Open(() => LocalData.Instance.SetTutorial(false, true, true, new[] { 6, 7, 8 }, true, true, new[] { 1, 2, 3, 4 }));
        Menu("button PlayButton\n");
        // Set by hand as if the tutorials had ended in this session; the test then expects Play to
        // open the nickname panel.
        TutorialManager.Instance.IsTutorialCompleteInSession = true;
        Play("tap PlayButton", "wait 0.5", "type NicknameInput ab", "tap OkButton", "wait 0.5");
        var screen = Screen();
        Assert.Contains("[NickNamePanel]", screen);
        Assert.Contains(RemoteMutableData.localeData.response.locale.lobbyNameTooShortPlaceholder, screen);
        // A refused name is not saved.
        Assert.NotEqual("ab", LocalData.Instance.Nickname);

        Play("type NicknameInput Tester", "tap OkButton", "wait 1");
        Assert.DoesNotContain("[NickNamePanel]", Screen());
        Assert.Equal("Tester", LocalData.Instance.Nickname);
        // The accepted name is saved under the "nickname" key as well as in LocalData.
        Assert.Equal("Tester", PlayerPrefs.GetString("nickname"));
        lock (Sent) Assert.Contains(Sent, m => m.Contains("\"nickname\":\"Tester\",\"api\":\"settings.setNickname\""));
    }

    [Fact]
    public void OnlyANewPlayerGetsTheTutorialsAndTheLobbysOnlyAfterTheMatchs()
    {
        EngineLoop.Reset();
        var tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        // With the match's steps 6 and 7 only, the match tutorial is still open and the lobby one
        // is not.
        LocalData.Instance.SetTutorial(true, true, false, new[] { 6, 7 }, false, false, new int[0]);
        Assert.True(tutorial.IsGameTutorialAvailible());
        Assert.False(tutorial.IsLobbyTutorialAvailible());
        // After step 8 and the match flag, only the lobby tutorial is available.
        LocalData.Instance.SetTutorial(true, true, true, new[] { 6, 7, 8 }, false, false, new int[0]);
        Assert.False(tutorial.IsGameTutorialAvailible());
        Assert.True(tutorial.IsLobbyTutorialAvailible());
        // A player with the new-player flag off gets neither tutorial.
        LocalData.Instance.SetTutorial(false, false, false, new int[0], false, false, new int[0]);
        Assert.False(tutorial.IsGameTutorialAvailible() || tutorial.IsLobbyTutorialAvailible());
    }

    [Fact]
    public void AStartWithNoStageToRunReportsNoEarlierStageComplete()
    {
        EngineLoop.Reset();
        // An empty builder lets the Menu state load a scene that has nothing in it.
        UnityEngine.SceneManagement.SceneManager.Register("Menu", () => { });
        GameThreadManager.Instance.enabled = false;
        GameThreadManager.Instance.DebugLoad = GameThreadManager.Instance.gameObject.AddComponent<Game.Ui.DebugLogger>();
        GameThreadManager.Instance.SetupGameFsm();
        GameThreadManager.Instance.ChangeState("MenuScene");
        RemoteMutableData.tutorialData.response.tutorial = new[] { 1, 2, 3, 4, 6, 7, 8 }
            .Select(id => new Game.Network.SerializableData.TutorialResponse.TutorialLibData { id = id }).ToArray();
        var tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        tutorial.TutorialAvailable = true;
        tutorial.CurrenGameTask = EGameTutorialTask.Completed;
        tutorial.CurrentLobbyTask = ELobbyTutorialTask.ClickAbilitiesButton;
        // First start: match done, lobby task pending.
        tutorial.StartExecute(0);
        EngineLoop.Step(0.02f);
        // The match's stage left unfinished: the menu has neither stage to run.
        tutorial.CurrenGameTask = EGameTutorialTask.TurnLeft;
        tutorial.StartExecute(0);
        EngineLoop.Step(0.02f);
        // Neither start may mark the tutorial as complete for this session.
        Assert.False(tutorial.IsTutorialCompleteInSession);
    }
}
