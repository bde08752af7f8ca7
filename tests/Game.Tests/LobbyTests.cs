/*
 * Boots the game against the Backend lobby without loading the menu scene. It buys through
 * NetworkClientManager and hears the replies on EventManager's static buy event. The buy handler
 * is removed at the end so it does not outlive the test.
 */
using System;
using System.Threading;
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Ui;
using Game.User;
using Garmerel.Network;
using UnityEngine;
using Utils.Delegates.Shared;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// The same loop as in the other tests: up to 1000 engine frames of 0.02 s with 5 ms sleeps,
    /// then an assert.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (var i = 0; i < 1000 && !done(); i++)
        {
            EngineLoop.Step(0.02f);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    [Fact]
    public void GameLogsInBuysAChestAndIsRefusedAPackItCannotPay()
    {
        EngineLoop.Reset();
        Backend.Lobby.Start();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var pool = new GameObject("NetPool");
        pool.AddComponent<NetPool>();
        // DontDestroyOnLoad keeps the canvas and the net pool alive through any scene loads the
        // start-up triggers.
        UnityEngine.Object.DontDestroyOnLoad(canvas);
        UnityEngine.Object.DontDestroyOnLoad(pool);
        var managers = new GameObject("GameThreadManager");
        managers.AddComponent<GameThreadManager>().DebugLoad = managers.AddComponent<DebugLogger>();

        RunUntil(() => GameThreadManager.Instance.IsGameFsmInited && GameThreadManager.Instance.CurrentState == "MenuScene");
        // A new player starts with 50 crystals and justReg set.
        Assert.Equal(50, LocalData.Instance.HardCurrency);
        Assert.True(LocalData.Instance.Tutor.justReg);
        Assert.Equal("Back", RemoteMutableData.localeData.response.locale.backBtn);

        // Market 1 (stubs/Backend/Data/lib.json) is the simple chest at 10 crystals for rank 1;
        // market 22 costs 60 crystals, more than a new player's 50.
        string bought = null;
        StringDelegate onBuy = data => bought = data;
        EventManager.OnMarketBuyResponse += onBuy;
        NetworkClientManager.Instance.ReportMarketBuy(1);
        RunUntil(() => bought != null);
        Assert.Contains("\"chest\"", bought);
        // The balance is read back through a fresh authorize, which must bring 50 - 10 = 40.
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        RunUntil(() => LocalData.Instance.HardCurrency == 40);

        bought = null;
        NetworkClientManager.Instance.ReportMarketBuy(22);
        RunUntil(() => bought != null);
        // The handler is removed because the event is static and would otherwise keep firing in
        // later tests.
        EventManager.OnMarketBuyResponse -= onBuy;
        // A purchase the player cannot pay is answered with an AlertPopup.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<AlertPopup>());
    }
}
