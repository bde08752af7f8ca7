/*
 * Plays matches from the menu's Play button against the Backend lobby and arena. Commands go
 * through Device.Run, and the checks read the screen dump and game state. Menu sets ARENA_LIFETIME
 * before the backends start, boots a returning player and builds the menu. Press clicks Play and
 * waits until the level has a local player. Steer turns the ball by holding a screen side for a
 * time in proportion to the angle, then taps the centre. Play is internal so that GameplayTests
 * can reuse it.
 */
using System;
using System.Linq;
using Game.Actors;
using Game.Level;
using Game.Managers;
using Game.Match;
using Game.Network.RuntimeData;
using Game.User;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The match (jobs 3-7, 22), from the menu's Play, played through the device against the lobby and
// the game server stand-ins; ARENA_LIFETIME sets each test's room lifetime.
[Collection("Backend")]
public class MatchTests
{
    static string Screen() => Device.Run("screen");

    /// <summary>
    /// Waits in 0.1 s engine steps for up to `seconds` (15 by default), then asserts the condition.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 15)
    {
        for (var t = 0f; t < seconds && !done(); t += 0.1f)
            Device.Run("wait 0.1");
        Assert.True(done());
    }

    /// <summary>A returning player (not just registered, tutorial hands set) in the menu presses Play.</summary>
    internal static LevelController Play(string lifetime)
    {
        Menu(lifetime);
        return Press();
    }

    static void Menu(string lifetime)
    {
        // The variable must be set before Backend.Arena.Start so that the new room takes this
        // lifetime.
        Environment.SetEnvironmentVariable("ARENA_LIFETIME", lifetime);
        EngineLoop.Reset();
        Backend.Lobby.Start();
        Backend.Arena.Start();
        Program.Start();
        SceneManager.Register("Menu", () => { });
        // The wait also needs a left-hand ability, so the player's hands are set before the second
        // sign-in.
        Until(() => GameThreadManager.Instance.IsGameFsmInited && GameThreadManager.Instance.CurrentState == "MenuScene" && LocalData.Instance.LeftHandAbility != "");
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        Until(() => !LocalData.Instance.Tutor.justReg);
        SceneManager.Register("Menu", () => Array.ForEach(new[] { "EventSystem", "LeanTouch", "UIMenuController" },
            root => Object.Instantiate(Resources.Load<GameObject>("Scenes/Menu/" + root)).name = root));
        SceneManager.LoadScene("Menu");
        Device.Run("wait 0.5");
    }

    static LevelController Press()
    {
        // Invokes the button's onClick directly instead of tapping it through the event system.
        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        Until(() => GMatch.Instance.levelController != null && GMatch.Instance.levelController.LocalPlayer != null);
        return GMatch.Instance.levelController;
    }

    /// <summary>Turns the ball (right or left side of the screen) to face the point, then sends that heading.</summary>
    static void Steer(Player ball, Vector3 to)
    {
        var from = ball.visualContainer.transform.position;
        // Atan2(dx, dz) is the heading to the target, measured from +z toward +x, in degrees.
        // Subtracting the current angle and applying `% 360 + 540) % 360 - 180` folds the turn
        // into -180..180. For example, target 350 and current 10 give 340 → 880 → 160 → -20, a 20
        // degree left turn. The +540 keeps C#'s remainder positive when the difference is
        // negative.
        var turn = ((Mathf.Atan2(to.x - from.x, to.z - from.z) * Mathf.Rad2Deg - ball.TargetYAngle) % 360 + 540) % 360 - 180;
        // Turns under 2 degrees are skipped. Otherwise the right edge (x 1800) or the left edge (x
        // 100) is held for turn/120 s, so a 60 degree turn holds for 0.5 s. The short centre touch
        // then sends the heading.
        if (Mathf.Abs(turn) > 2)
            Device.Run((turn > 0 ? "touch 1800 540 " : "touch 100 540 ") + Mathf.Abs(turn) / 120f);
        Device.Run("touch 960 540 0.15");
    }

    [Fact]
    public void PlayWithABadNicknameOpensTheSettingsElseCountsThePlayersJoinsAndLoadsTheMatch()
    {
        var counted = 0;
        Utils.Delegates.Shared.IntDelegate onJoin = n => counted = n;
        EventManager.OnEnemyJoinResponse += onJoin;
        Menu("30");
        // A nickname containing a space must open SettingsPopup instead of StandbyPopup.
        LocalData.Instance.Nickname = "Ann Lee";
        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        Device.Run("wait 1");
        Assert.True(Object.FindObjectOfType<SettingsPopup>() != null && Object.FindObjectOfType<StandbyPopup>() == null);
        LocalData.Instance.Nickname = "Ann";
        // The corrected nickname is sent to the lobby before Play is pressed again.
        NetworkClientManager.Instance.NicknameOnMasterServer();
        var level = Press();
        EventManager.OnEnemyJoinResponse -= onJoin;

        // The join count reported to the handler must equal poolPlayers from the control data.
        Assert.Equal(RemoteMutableData.controlData.response.control.client.poolPlayers, counted);
        Assert.Equal("GameScene", GameThreadManager.Instance.CurrentState);
        Assert.True(level.LocalPlayer.data.isLocal);
        // The HUD shows the mass times 100, rounded and followed by "e".
        Assert.Contains("\"" + Mathf.RoundToInt(level.LocalPlayer.data.Mass * 100) + "e\"", Screen());
        // The game server names the player as the lobby has it.
        Until(() => Screen().Contains("<color=\"lime\">Ann</color>"), 3);
    }

    [Fact]
    public void StandbyCancelledAtOnceJoinsNoMatch()
    {
        Menu("30");
        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        Until(() => Object.FindObjectOfType<StandbyPopup>() != null);
        GameObject.Find("OkButton").GetComponent<Button>().onClick.Invoke();
        Device.Run("wait 4");
        Assert.Equal("MenuScene", GameThreadManager.Instance.CurrentState);
    }

    [Fact]
    public void SteeringMovesTheBallThatWayAndEatingGrowsTheHudMass()
    {
        var level = Play("25");
        var ball = level.LocalPlayer;
        Device.Run("wait 1");
        // After steering toward the origin, the ball's sync end position over 1 s must move within
        // 20 degrees of its heading on the horizontal plane.
        Steer(ball, Vector3.zero);
        var start = ball.SyncEndPos;
        Device.Run("wait 1");
        var moved = ball.SyncEndPos - start;
        var heading = new Vector3(Mathf.Sin(ball.TargetYAngle * Mathf.Deg2Rad), 0, Mathf.Cos(ball.TargetYAngle * Mathf.Deg2Rad));
        Assert.True(Vector3.Angle(new Vector3(moved.x, 0, moved.z), heading) < 20, moved + " vs " + heading);

        // Each poll steers toward the nearest meal, for up to 12 s, until the mass grows past 1.
        Until(() =>
        {
            var p = ball.visualContainer.transform.position;
            Steer(ball, level.mealsParent.Cast<Transform>().Select(m => m.position).OrderBy(m => (m - p).sqrMagnitude).First());
            return ball.data.Mass > 1;
        }, 12);
        var screen = Screen();
        Assert.Contains("\"" + Mathf.RoundToInt(ball.data.Mass * 100) + "e\"", screen);
        Assert.Contains("<color=\"lime\">Player</color>", screen);
        Assert.Contains("\"00:", screen);
        // Waits for the message of the first stage's fourth list entry.
        Until(() => Screen().Contains(RemoteMutableData.stagesData.response.stages[0].list[3].message), 16);
    }

    [Fact]
    public void ABoostShowsForItsDurationAndTheHudTimerCountsPastAWholeMinute()
    {
        Play("60").uiGameController.ShowBoost(EBuff.Shield);
        Device.Run("wait 1");
        Assert.Contains("\"SHIELD\"", Screen());
        // No sync from a silent server sets the time left again.
        Backend.Arena.Stop();
        Device.Run("wait 0.5");
        // new DateTime().AddMinutes(1) is one minute past DateTime.MinValue, used as one minute
        // left. 2 s later the HUD should read 00:58, which the assert matches as 00:5.
        LocalData.Instance.ArenaLifeTime = new DateTime().AddMinutes(1);
        Device.Run("wait 2");
        Assert.Contains("\"00:5", Screen());
    }

    [Fact]
    public void AnAbilityUnlocksWithMassIsUsedAndTheServerPlaysItsEffectAndCooldown()
    {
        var ball = Play("40").LocalPlayer;
        Assert.Contains("button LeftAbility [not interactable]", Screen());
        // At mass 2.6 the left ability becomes interactable, and the right ability shows no
        // bracketed state.
        ball.SetMass(2.6f, ball.CalculateRadius(2.6f));
        Device.Run("wait 0.5");
        Assert.DoesNotContain("button RightAbility [", Screen());
        Assert.Equal("tapped LeftAbility", Device.Run("tap LeftAbility"));

        // Using it must give the Shield buff with a "Shield" child under the visuals. The cooldown
        // label then shows "sec" while the button is not interactable. A button line with no
        // bracket means it is usable again.
        Until(() => ball.CurrentBuff == EAbilityCode.Shield && ball.visualContainer.transform.Cast<Transform>().Any(p => p.name.StartsWith("Shield")), 3);
        Until(() => Screen().Contains("sec</color>"), 5);
        Assert.Contains("button LeftAbility [not interactable]", Screen());
        Until(() => Screen().Contains("button LeftAbility\n"), 15);
    }

    [Fact]
    public void MatchSettingsChangeMusicSoundQualityAndEscapeAsksToLeave()
    {
        var level = Play("40");
        Assert.Equal("tapped SettingsButton", Device.Run("tap SettingsButton"));
        Device.Run("wait 1");
        var music = LocalData.Instance.MusicEnable;
        var quality = LocalData.Instance.HighQuality;
        Device.Run("tap MusicToggle");
        Device.Run("wait 1");
        Device.Run("tap QualityToggle");
        // One toggle flips music, and the other flips HighQuality and the level's bloom together.
        Until(() => LocalData.Instance.MusicEnable != music && level.bloom.enabled == !quality && LocalData.Instance.HighQuality == !quality, 2);
        // Tapping the TouchBlock must close the settings popup.
        Device.Run("tap TouchBlock");
        Until(() => Object.FindObjectOfType<GameSettingsPopup>() == null, 2);

        Device.Run("key escape");
        // Escape opens the exit confirmation, and cancelling it leaves the match running.
        Assert.Contains(RemoteMutableData.localeData.response.locale.exitConfirmDescription, Screen());
        Device.Run("tap CancelButton");
        Until(() => Object.FindObjectOfType<ConfirmPopup>() == null, 2);
        Assert.Equal("GameScene", GameThreadManager.Instance.CurrentState);
    }

    [Fact]
    public void TheServerEndsTheMatchResultsAndStatisticsShowRatingAndXpAreAddedAndTheMenuComesBack()
    {
        Play("6");
        var xp = LocalData.Instance.Xp;
        Until(() => Screen().Contains("button StatsButton"), 15);
        // A 6 s room ends on its own, and the xp must have grown by at least 10.
        Assert.True(LocalData.Instance.Xp >= xp + 10);

        Device.Run("tap StatsButton");
        Func<Text[]> names = () => Object.FindObjectOfType<BattleStatsPopup>().transform.Find("Content/Rows").Cast<Transform>()
            .Select(row => row.Find("Nickname").GetComponent<Text>()).ToArray();
        // The stats list needs six rows, and the "Player" row must not be coloured cyan.
        Until(() => names().Length == 6, 2);
        Assert.NotEqual(Color.cyan, names().Single(t => t.text == "Player").color);
        Device.Run("tap ContinueButton");
        Until(() => GameThreadManager.Instance.CurrentState == "MenuScene" && Object.FindObjectOfType<LevelController>() == null, 2);
    }

    [Fact]
    public void PlayersWhoLeaveTheMatchDropOutOfThePlaceTheResultsShow()
    {
        var level = Play("11");
        // _availablePlayers is private, so it is read by reflection once all six players have
        // joined.
        var players = (System.Collections.Generic.Dictionary<int, Player>)typeof(LevelController)
            .GetField("_availablePlayers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(level);
        Until(() => players.Count == 6, 8);
        Device.Run("wait 2");
        foreach (var bot in players.Values.Where(p => !p.data.isLocal).ToList())
        {
            // Each bot is given 1000 points, which would outrank the local player if a bot still
            // counted.
            bot.data.Scores = 1000;
            var packet = Garmerel.Network.NetPool.Instance.CreatePacket();
            // The Leave packet is the command byte followed by the bot's id byte. It is rewound
            // and run as if it came over Tcp.
            packet.WriteInt8((byte)EServerCommand.Leave);
            packet.WriteInt8((byte)bot.data.id);
            packet.Position = 0;
            level.ExecuteCmd(packet, EPacketType.Tcp);
        }
        Until(() => Screen().Contains("button StatsButton"), 15);
        // Place 1 shows that the players who left are not ranked.
        Assert.Equal("1", Object.FindObjectOfType<BattleEndPopup>().transform.Find("Content/Place/Value").GetComponent<Text>().text);
    }

    [Fact]
    public void TheGameServersSilenceEndsTheMatchWithTheAlert()
    {
        Play("60");
        // With the arena stopped, the match must end with the serverResponseError alert and then
        // return to MenuScene.
        Backend.Arena.Stop();
        Until(() => Screen().Contains(RemoteMutableData.localeData.response.locale.serverResponseError), 15);
        Until(() => GameThreadManager.Instance.CurrentState == "MenuScene", 2);
    }
}
