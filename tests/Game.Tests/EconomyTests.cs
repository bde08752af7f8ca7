/*
 * Plays the menu economy through Device.Run text commands and then reads the results from
 * LocalData. Menu resets the engine and starts the Backend lobby and Program. It waits for the
 * game FSM to reach MenuScene and authorizes again until justReg clears. It then lets the optional
 * callback preset LocalData before the Menu scene is built from its real roots. Do sends
 * newline-separated commands and joins their replies, so the assertions match against the screen
 * dump text. The assertions count from a new player's 500 credits and 50 crystals.
 */
using System;
using System.Threading;
using Game.Managers;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 8 to 14 played through the device on the menu, against the lobby stand-in (stubs/Backend,
// library stubs/Backend/Data/lib.json). A new player each time, signed in twice, so it is no longer
// justReg and no tutorial runs.
[Collection("Backend")]
public class EconomyTests
{
    /// <summary>
    /// Steps the engine in 0.02 s frames and sleeps 5 ms between frames so other threads get time.
    /// It stops after 1000 frames (20 s of engine time), and the final assert then fails the test
    /// instead of letting it hang.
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

    /// <summary>
    /// Each line goes to Device.Run on its own, and a newline follows each reply. For example, "tap
    /// X\nwait 1\nscreen" yields three reply lines, with the screen dump last, so a test can match
    /// text that spans lines of the dump.
    /// </summary>
    static string Do(string commands)
    {
        var output = "";
        foreach (var c in commands.Split('\n'))
            output += Device.Run(c) + "\n";
        return output;
    }

    /// <summary>Boots to the menu; `before` sets LocalData as the last match left it.</summary>
    static void Menu(Action before = null)
    {
        EngineLoop.Reset();
        // A fresh app start: the game keeps its store connection in a static field.
        typeof(PurchaserManager).GetField("_storeController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // An empty UniqueId is what makes the sign-in below create the new player that every test
        // starts from.
        PlayerPrefs.SetString("UniqueId", "");
        Backend.Lobby.Start();
        Program.Start();
        // The first registration builds nothing, so the start-up can reach MenuScene without any
        // menu UI. The real roots are registered only once LocalData has been preset.
        SceneManager.Register("Menu", () => { });
        RunUntil(() => GameThreadManager.Instance.IsGameFsmInited && GameThreadManager.Instance.CurrentState == "MenuScene");
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        // justReg is true on the first sign-in. The second authorize clears it, and waiting for
        // that keeps the tutorial from running when the menu loads.
        RunUntil(() => !LocalData.Instance.Tutor.justReg);
        // The rate and ad prompts are not due; no drop is left from an earlier match.
        LocalData.Instance.RatePopupShowTime = LocalData.Instance.AdPopupShowTime = DateTime.Now.AddYears(1);
        // With every drop string cleared here, any drop popup a test sees comes from the values
        // its `before` callback sets.
        LocalData.Instance.DailyDrop = LocalData.Instance.LevelUpDrop = LocalData.Instance.KillDrop = LocalData.Instance.HasNewAbility = "";
        // `before` runs after the sign-in replies have been applied and before the Menu scene is
        // instantiated, so the menu reads the preset values when it opens.
        before?.Invoke();
        SceneManager.Register("Menu", () =>
        {
            // Each root is cloned from Resources and renamed, because Unity appends "(Clone)" to
            // instantiated names. The rename keeps name lookups such as "EventSystem" working.
            foreach (var root in new[] { "EventSystem", "LeanTouch", "UIMenuController" })
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Menu/" + root)).name = root;
        });
        SceneManager.LoadScene("Menu");
        Device.Run("wait 2");
    }

    /// <summary>
    /// A drop reply holding one chest with 3 jump fragments and 70 credits. NAME becomes the drop's
    /// source: "game" for the daily drop and "kill" for the kill chest.
    /// </summary>
    const string Chest = "{\"response\":{\"name\":\"NAME\",\"drop\":[{\"name\":\"chest\",\"content\":[{\"name\":\"fragments\",\"items\":[{\"name\":\"jump\",\"count\":3}]},{\"name\":\"credits\",\"amount\":70}]}],\"options\":{\"id\":1}}}";

    [Fact]
    public void Job8RewardsFollowOneAnotherAndTheLootIsAdded()
    {
        // Rank 1 with 150 rating and 120 xp, plus a pending daily chest and a level-up drop of 40
        // credits. The popups must come one after another: the rank-up, the chest, its loot, then
        // the level drop.
        Menu(() =>
        {
            LocalData.Instance.Rank = 1;
            LocalData.Instance.Rating = 150;
            LocalData.Instance.Xp = 120;
            LocalData.Instance.DailyDrop = Chest.Replace("NAME", "game");
            LocalData.Instance.LevelUpDrop = "{\"response\":{\"name\":\"level\",\"drop\":[{\"name\":\"credits\",\"amount\":40}],\"options\":{\"id\":0}}}";
        });
        Assert.Contains("\"Rank 2!\"", Do("screen"));
        Assert.Contains("\"You got Simple chest\"", Do("tap RankOkButton\nwait 1.5\nscreen"));
        var loot = Do("tap DropOkButton\nwait 2\nscreen");
        Assert.Contains("\"Jump\"\n  \"x3\"", loot);
        Assert.Contains("\"x70\"", loot);
        Assert.Contains("\"New rank 1\"\n  \"x40\"", Do("tap ChestLootOkButton\nwait 1.5\nscreen"));
        Do("tap DropOkButton\nwait 1.5");
        // 500 starting credits + 70 from the chest + 40 from the level drop = 610.
        Assert.Equal(500 + 70 + 40, LocalData.Instance.SoftCurrency);
        Assert.Equal(3, UserAbilitiesLibData.GetByName("jump", LocalData.Instance.Abilities).fragments);
        Assert.Equal("jump", LocalData.Instance.HasNewAbility);
        Do("tap MarketTab\nwait 1");
        // Market tab item 3 is expected to blink because HasNewAbility was set to "jump" by the
        // chest's fragments.
        Assert.True(UIMenuController.Instance.MenuTabBar.GetItem(3).IsBlink);
    }

    [Fact]
    public void ChestLootOfSixIconsOrOfCreditsAloneIsAllShown()
    {
        // CONTENT is spliced in just before the credits entry, so a non-empty replacement must end
        // with a comma.
        const string Loot = "{\"response\":{\"name\":\"game\",\"drop\":[{\"name\":\"chest\",\"content\":[CONTENT{\"name\":\"credits\",\"amount\":70}]}],\"options\":{\"id\":1}}}";
        // Five fragment entries plus the credits make six icons. Jump appears twice (4 and 5), and
        // finding "x5" shows that the last fragment icon is drawn too.
        Menu(() => LocalData.Instance.DailyDrop = Loot.Replace("CONTENT", "{\"name\":\"fragments\",\"items\":[{\"name\":\"acceleration\",\"count\":1},"
            + "{\"name\":\"sonic\",\"count\":2},{\"name\":\"shield\",\"count\":3},{\"name\":\"jump\",\"count\":4},{\"name\":\"jump\",\"count\":5}]},"));
        var loot = Do("tap DropOkButton\nwait 2\nscreen");
        Assert.Contains("\"x5\"", loot);
        Assert.Contains("\"x70\"", loot);
        // A second boot with CONTENT empty leaves a chest that holds only the 70 credits.
        Menu(() => LocalData.Instance.DailyDrop = Loot.Replace("CONTENT", ""));
        Assert.Contains("\"x70\"", Do("tap DropOkButton\nwait 2\nscreen"));
    }

    [Fact]
    public void DailyCurrencyDropIsReadFromTheDailyDrop()
    {
        Menu(() => LocalData.Instance.DailyDrop = "{\"response\":{\"name\":\"game\",\"drop\":[{\"name\":\"credits\",\"amount\":30}],\"options\":{\"id\":1}}}");
        Assert.Contains("\"x30\"", Do("screen"));
        Do("tap DropOkButton\nwait 1.5");
        // 500 starting credits + 30 from the daily drop = 530.
        Assert.Equal(530, LocalData.Instance.SoftCurrency);
    }

    [Fact]
    public void Job9DailyChestPreviewAndPaidReset()
    {
        Menu();
        // Opening the second daily bonus item shows its preview counts, x6 then x2, in that order.
        Assert.Contains("\"x6\"\n  \"x2\"", Do("tap UIDailyBonusItem(Clone) 1\nwait 1.5\nscreen"));
        // Step 5 is set so the paid reset has a quest progress to clear back to 0.
        LocalData.Instance.DailyQuestStep = 5;
        Do("tap BackButton\nwait 1.5\ntap ResetButton\nwait 1");
        // resetPrice[rank 1] is 20 crystals of the 50.
        Assert.Equal(30, LocalData.Instance.HardCurrency);
        Assert.Equal(0, LocalData.Instance.DailyQuestStep);
        // The sign-in is repeated and still reads 30, so the crystals spent on the reset hold
        // after a fresh authorize reply.
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        Device.Run("wait 1");
        Assert.Equal(30, LocalData.Instance.HardCurrency);

        LocalData.Instance.DailyQuestStep = 5;
        // 10 crystals is below the 20 the reset costs. The balance must stay at 10, and a
        // MarketPanel scrolled to 0.63 is expected to be found.
        LocalData.Instance.HardCurrency = 10;
        var lobby = UIMenuController.Instance.LobbyPanel;
        lobby.Show();
        Do("wait 1\ntap ResetButton\nwait 2");
        Assert.Equal(10, LocalData.Instance.HardCurrency);
        Assert.Equal(0.63f, UnityEngine.Object.FindObjectOfType<MarketPanel>().ScrollNormalizedPosition);
    }

    [Fact]
    public void Job10KillChestProgressThenOpen()
    {
        // SetKillChestData's third argument is the kill count, shown as "Kills 4/10".
        Menu(() => LocalData.Instance.SetKillChestData(0, 1, 4));
        Assert.Contains("\"Kills 4/<color=#00ff00ff>10</color>\"", Do("screen"));
        Menu(() =>
        {
            // With 10 of 10 kills and a kill drop pending, the chest can be opened.
            LocalData.Instance.SetKillChestData(0, 1, 10);
            LocalData.Instance.KillDrop = Chest.Replace("NAME", "kill");
        });
        Assert.Contains("\"You got Kill chest\"", Do("wait 1\ntap OpenKillChestButton\nwait 1.5\nscreen"));
        Assert.Contains("\"x70\"", Do("tap DropOkButton\nwait 2\nscreen"));
        // 500 + 70 credits from the kill chest = 570.
        Assert.Equal(570, LocalData.Instance.SoftCurrency);
    }

    [Fact]
    public void DailyCountdownOutlastedByAPauseAndKillChestCooldownAfterOneRanOut()
    {
        // 1 s left of the kill chest's 60 minute cooldown, 5 s of the daily countdown.
        Menu(() =>
        {
            LocalData.Instance.SetKillChestData(Extensions.GetTimestampInMilliseconds() - 3600000 + 1000, 0, 0);
            LocalData.Instance.DailyQuestStep = 5;
            LocalData.Instance.StartServerTime = LocalData.Instance.ServerTime.AddSeconds(5 - 24 * 3600);
        });
        // The app in the background for longer than the daily countdown has left.
        var pause = typeof(LobbyPanel).GetMethod("OnApplicationPause", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // OnApplicationPause is private, so reflection calls it with true and then false around a
        // real 4 s sleep. Wall-clock time moves during the sleep while no engine frames run.
        pause.Invoke(UIMenuController.Instance.LobbyPanel, new object[] { true });
        Thread.Sleep(4000);
        pause.Invoke(UIMenuController.Instance.LobbyPanel, new object[] { false });
        Do("wait 1.5");
        Assert.Contains("00:00:00", GameObject.Find("NextDaily").GetComponent<UnityEngine.UI.Text>().text);
        // The counter goes from 0 to 1 once the kill chest's last second of cooldown has passed
        // during the pause.
        Assert.Equal(1, LocalData.Instance.KillChestData.counter);

        // A start of now gives a fresh 60 minute cooldown. Switching tabs redraws the main tab,
        // which should then read 00:59:5x.
        LocalData.Instance.SetKillChestData(Extensions.GetTimestampInMilliseconds(), 0, 0);
        Assert.Contains(">00:59:5", Do("tap MarketTab\nwait 1\ntap MainTab\nwait 1.5\nscreen"));
    }

    [Fact]
    public void Jobs11To13MarketChestExchangeAndBank()
    {
        Menu();
        var info = Do("tap MarketTab\nwait 1.5\ntap UIMarketItem(Clone) 1\nwait 1.5\nscreen");
        // Market item 1 is the simple chest, and its info shows a loot range of 40-80.
        Assert.Contains("\"40-80\"", info);
        var loot = Do("tap OpenChestButton\nwait 2\nscreen");
        Assert.Contains("\"Credits\"", loot);
        // 50 crystals - 10 for the simple chest = 40.
        Assert.Equal(40, LocalData.Instance.HardCurrency);
        var credits = LocalData.Instance.SoftCurrency;
        // The 500 starting credits plus at least the chest's lower bound of 40.
        Assert.True(credits >= 540);

        // 500 credits for 10 crystals, after the confirm popup.
        Assert.Contains("\"Buy credits for crystals?\"", Do("tap TakeLootButton\nwait 1.5\ntap ChestBackButton\nwait 1.5\ntap UIMarketItem(Clone) 6\nwait 1\nscreen"));
        Do("tap ConfirmButton\nwait 1.5");
        // 40 - 10 crystals = 30, and the credits rise by exactly the 500 bought.
        Assert.Equal(30, LocalData.Instance.HardCurrency);
        Assert.Equal(credits + 500, LocalData.Instance.SoftCurrency);

        // The bank pack: the store answers unpaid, nothing is credited.
        Assert.Contains("tapped", Do("tap UIMarketItem(Clone) 3\nwait 1"));
        Assert.Equal(30, LocalData.Instance.HardCurrency);

        // The improved chest costs 25 of the 30; then 5 are left for a 10 crystal chest.
        Do("tap UIMarketItem(Clone) 2\nwait 1.5\ntap OpenChestButton\nwait 2\ntap TakeLootButton\nwait 1.5\ntap ChestBackButton\nwait 1.5");
        // 30 - 25 for the improved chest = 5.
        Assert.Equal(5, LocalData.Instance.HardCurrency);
        Do("tap UIMarketItem(Clone) 1\nwait 1.5\ntap OpenChestButton\nwait 2");
        // 5 crystals cannot pay the 10 crystal chest, so the balance is unchanged, and a
        // MarketPanel scrolled to 0.63 is expected.
        Assert.Equal(5, LocalData.Instance.HardCurrency);
        Assert.Equal(0.63f, UnityEngine.Object.FindObjectOfType<MarketPanel>().ScrollNormalizedPosition);
    }

    [Fact]
    public void Job14AbilitiesUpgradeAndEquip()
    {
        Menu();
        var list = Do("tap AbilitiesTab\nwait 1.5\nscreen");
        Assert.Contains("\"Sonic\"\n  \"Level 1\"\n  \"10/10\"", list);
        Assert.Contains("\"Spikes\"", list);
        // Teleport is in the list but not available, unlike the abilities above it.
        Assert.False(Array.Find(UnityEngine.Object.FindObjectOfType<BoostPanel>().Items, i => i.Id == "teleport").IsAvailable);
        // Acceleration lacks fragments, Sonic has them but not the 100 credits: no upgrade.
        Assert.Contains("button UpgradeButton [not interactable]", Do("tap UIBoostItem(Clone) 3\nwait 1.5\nscreen"));
        // 99 credits is one short of the 100 that the Sonic upgrade costs.
        LocalData.Instance.SoftCurrency = 99;
        Assert.Contains("button UpgradeButton [not interactable]", Do("tap AbilityBackButton\nwait 1.5\ntap UIBoostItem(Clone) 4\nwait 1.5\nscreen"));
        LocalData.Instance.SoftCurrency = 500;
        var info = Do("tap AbilityBackButton\nwait 1.5\ntap UIBoostItem(Clone) 4\nwait 1.5\nscreen");
        Assert.Contains("\"Duration\"\n  \"3 <color=#08d808ff> + 0.3s</color>\"", info);
        var upgraded = Do("tap UpgradeButton\nwait 1.5\nscreen");
        Assert.Contains("\"Level 2\"\n  \"Pushes nearby players away\"", upgraded);
        // 500 - 100 for the upgrade = 400.
        Assert.Equal(400, LocalData.Instance.SoftCurrency);
        Assert.Equal(2, UserAbilitiesLibData.GetByName("sonic", LocalData.Instance.Abilities).level);

        Do("tap UpgradeOkButton\nwait 1.5\ntap UseAbilityButton\nwait 1.5\ntap LeftSlot\nwait 1");
        Assert.Equal("sonic", LocalData.Instance.LeftHandAbility);
        // A fresh authorize reply must keep the equipped left-hand ability.
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        Device.Run("wait 1");
        Assert.Equal("sonic", LocalData.Instance.LeftHandAbility);
        // The join request is built without being sent and rewound to 0, and its JSON must list
        // sonic first under "hand".
        var join = new Game.Network.LobbyRequestBuilder().API(EServerApi.Join).SetPlayerInfo().SetHandAbilities().ConvertToNetPacket();
        join.Position = 0;
        Assert.Contains("\"hand\":[\"sonic\"", join.ReadString());
    }
}
