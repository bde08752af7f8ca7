/*
 * Unit-level checks built from hand-made GameObjects. They cover the pooled Player's respawn, the
 * join packet's colour, a LobbyServer fed one framed message over loopback TCP, AudioManager's
 * play and stop calls, and SplashPanelManager's timed callbacks. Inactive and Set let a test wire
 * components through their private fields before any of them wakes. ReceiveFromLobby is internal
 * and is shared with other test classes.
 */
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Game.Actors;
using Game.Level;
using Game.Managers;
using Game.Match;
using Game.Network;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Network;
using UnityEngine;
using UnityEngine.UI;
using Utils.Optimizations;
using Xunit;

public class FoundationTests
{
    /// <summary>
    /// The object is deactivated before AddComponent, so Unity defers the component's Awake and
    /// OnEnable until the object is activated, for instance by the pool.
    /// </summary>
    static T Inactive<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// GetField searches only the target's runtime type for a private instance field. A misspelled
    /// name gives null, and SetValue then throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    [Fact]
    public void PooledPlayerTakesNicknameAndIndicatorOnSpawnAndGivesThemBackOnRecycle()
    {
        EngineLoop.Reset();
        RemoteMutableData.abilitiesData.response.abilities = new AbilitiesLibData[0];
        var nickname = Inactive<UINicknameItem>();
        Set(nickname, "_nicknameLabel", nickname.gameObject.AddComponent<Text>());
        var settings = ScriptableObject.CreateInstance<LevelItemList>();
        settings.player = new LevelItemList.PlayerItems {
            nickname = new LevelItemList.PoolItem { prefab = nickname.gameObject },
            enemyIndicator = new LevelItemList.PoolItem { prefab = new GameObject("Arrow") } };
        var level = Inactive<LevelController>();
        Set(level, "_levelSettings", settings);
        level.uiGameController = Inactive<UIGameController>();
        level.uiGameController.nicknameCanvas = new GameObject("Names").AddComponent<Canvas>();
        GMatch.Instance.levelController = level;
        var player = Inactive<Player>();
        player.body = new GameObject("Body", typeof(PlayerVisibilityController));
        // Every concrete ScriptableObject-typed private field of Player gets a fresh instance, so
        // none is null when the player spawns.
        foreach (var f in typeof(Player).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                f.SetValue(player, ScriptableObject.CreateInstance(f.FieldType));
        // Each pool holds a single object, which is why the second Spawn must hand back the
        // recycled ball.
        ObjectPool.CreatePool(player, 1);
        ObjectPool.CreatePool(nickname, 1);

        var ball = ObjectPool.Spawn(player);
        var label = ball.uiNicknameItem;
        var arrow = ball.uiEnemyIndicator;
        label.SetName("Ann");
        Assert.True(label.gameObject.activeSelf && arrow.activeSelf);
        ObjectPool.Recycle(ball);

        // Recycling deactivates both the ball and its label and clears the label text. The next
        // Spawn then returns the same ball still holding the same label.
        Assert.False(ball.gameObject.activeSelf || label.gameObject.activeSelf);
        Assert.Equal("", label.GetComponent<Text>().text);
        Assert.Same(ball, ObjectPool.Spawn(player));
        Assert.Same(label, ball.uiNicknameItem);
    }

    [Fact]
    public void JoinRequestCarriesTheSkinColourAsRrggbbaa()
    {
        EngineLoop.Reset();
        new GameObject("NetPool", typeof(NetPool));
        // Red 1 → FF, green 0 → 00, blue 0.2 × 255 = 51 → 33, alpha 1 → FF. That gives 0xFF0033FF,
        // which the JSON carries as the decimal 4278203391.
        LocalData.Instance.SkinColor = new Color(1f, 0f, 0.2f, 1f);
        LocalData.Instance.LeftHandAbility = LocalData.Instance.RightHandAbility = LocalData.Instance.UltaAbility = "sonic";

        var packet = new LobbyRequestBuilder().API(EServerApi.Join).SetPlayerInfo().SetHandAbilities().ConvertToNetPacket();
        packet.Position = 0;

        Assert.Contains("\"color\":" + 0xFF0033FFu, packet.ReadString());
    }

    /// <summary>A lobby connection receives one frame of the json and runs its Update until done.</summary>
    internal static LobbyServer ReceiveFromLobby(string body, Func<bool> done)
    {
        GameThreadManager.Instance.DebugLoad = GameThreadManager.Instance.gameObject.AddComponent<Game.Ui.DebugLogger>();
        GameThreadManager.Instance.SetupGameFsm();
        // Port 0 lets the OS choose a free port, and LocalEndpoint reads it back for Connect.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var lobby = new LobbyServer();
        lobby.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using var socket = listener.AcceptTcpClient();
        var json = Encoding.UTF8.GetBytes(body);
        // The frame is a 2-byte big-endian header value, then the 4-byte big-endian body length,
        // then the UTF-8 JSON. That makes 6 + length bytes in all.
        var frame = new byte[6 + json.Length];
        BinaryPrimitives.WriteInt16BigEndian(frame, 0x21D);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(2), json.Length);
        json.CopyTo(frame, 6);
        socket.GetStream().Write(frame);

        // Up to 300 polls 10 ms apart (about 3 s) of lobby.Update. The method returns whether or
        // not `done` held, so callers make their own assert.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(10);
            lobby.Update();
        }
        lobby.Disconnect();
        listener.Stop();
        return lobby;
    }

    [Fact]
    public void LobbyReplySystemTimeBecomesTheServerTime()
    {
        EngineLoop.Reset();
        new GameObject("NetPool", typeof(NetPool));
        // The reply's Unix millisecond time is expected to arrive converted to local time.
        var expected = DateTimeOffset.FromUnixTimeMilliseconds(1700000000000).LocalDateTime;
        ReceiveFromLobby("{\"requestId\":0,\"uniqueId\":-1,\"system\":{\"time\":1700000000000}}", () => LocalData.Instance.ServerTime == expected);
        Assert.Equal(expected, LocalData.Instance.ServerTime);
    }

    [Fact]
    public void AMusicOrSoundNotInTheListStopsNothingLaterAndAStoppedSoundStopsOnEverySource()
    {
        EngineLoop.Reset();
        var audio = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Boot/AudioManager")).GetComponent<AudioManager>();
        LocalData.Instance.MusicEnable = LocalData.Instance.SoundEnable = true;
        audio.PlayMusic("missing");
        audio.PlaySfx("missing");
        // Names not in the audio lists play nothing, and stopping them returns false.
        Assert.False(audio.StopMusic("missing") || audio.StopSfx("missing"));
        audio.PlayMusic("game_theme_3");
        Assert.True(audio.mainMusicSource.isPlaying);

        var sources = new[] { audio.gameObject.AddComponent<AudioSource>(), audio.gameObject.AddComponent<AudioSource>() };
        // The same "lose" sound plays on two extra sources, and one StopSfx call must stop both.
        Array.ForEach(sources, source => audio.PlaySfx("lose", false, source));
        Assert.True(audio.StopSfx("lose"));
        Assert.DoesNotContain(sources, source => source.isPlaying);
    }

    [Fact]
    public void ATimedSplashRunsItsCallbackAndLetsThePanelGoEvenWhenShownOverAnotherOrAfterOneHiddenEarly()
    {
        EngineLoop.Reset();
        var splash = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Boot/SplashPanelManager")).GetComponent<SplashPanelManager>();
        var panel = splash.transform.Find("SplashScreenCanvas/SplashPanel").gameObject;
        var ended = "";
        // Splash 1 is hidden early, then 2 is shown and 3 is shown over it. 100 steps of 0.02 s
        // give 2 s of engine time, and "123" shows each callback ran exactly once and in order.
        splash.Show(1, () => ended += 1);
        splash.HideImmediately(1);
        splash.Show(2, () => ended += 2);
        splash.Show(3, () => ended += 3);
        Assert.True(panel.activeSelf);
        for (int i = 0; i < 100; i++)
            EngineLoop.Step(0.02f);
        Assert.Equal("123", ended);
        Assert.False(panel.activeSelf);
    }
}
