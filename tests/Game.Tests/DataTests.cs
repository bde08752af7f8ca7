/*
 * Exercises the game's reply handling end to end. One test pushes an authorize reply through the
 * event manager and checks that the shared profile singleton and the soft-currency event both
 * received its values. The other parses one library reply with JsonUtility and chains the name,
 * rarity, level and parameter lookups over the parsed arrays.
 */
using Game.Managers;
using Game.Network.SerializableData;
using Game.User;
using UnityEngine;
using Utils.Delegates.Shared;
using Xunit;

public class DataTests
{
    [Fact]
    public void AuthorizeReplyFillsTheProfileAndTellsTheMenu()
    {
        EngineLoop.Reset();
        var profile = LocalData.Instance;
        // Starts at -1, which the reply can't produce, so the later assert proves the handler
        // actually ran and received 1500.
        var shownCredits = -1;
        IntDelegate onCredits = v => shownCredits = v;
        // The event is static, so the handler is removed right after the call; otherwise later
        // tests raising it would keep writing into this test's local.
        EventManager.OnSoftCurrencyChanged += onCredits;
        EventManager.Instance.CallOnAuthorizeHandler("{\"response\":{\"user\":{\"sessionId\":7," +
            "\"currency\":{\"credits\":1500,\"hard\":30},\"skins\":[1,3],\"rating\":120,\"xp\":40," +
            "\"abilities\":{\"list\":[{\"name\":\"sonic\",\"level\":2,\"fragments\":3,\"total\":10}]}," +
            "\"tutorial\":{\"justReg\":true,\"game\":{\"finished\":true,\"steps\":[6,7]},\"lobby\":{\"steps\":[1]}}," +
            "\"settings\":{\"gesture\":2,\"nickname\":\"Ann\",\"hand\":[\"sonic\",\"jump\"],\"skin\":{\"id\":3,\"color\":4286578943}}," +
            "\"killChests\":{\"dropStamp\":1000,\"counter\":1,\"progress\":2}}},\"system\":{\"time\":0},\"requestId\":101}");
        EventManager.OnSoftCurrencyChanged -= onCredits;

        Assert.Equal(1500, shownCredits);
        Assert.Equal((1500, 30, 120f, 40f, "Ann"), (profile.SoftCurrency, profile.HardCurrency, profile.Rating, profile.Xp, profile.Nickname));
        // The reply's hand lists only two abilities, and the test expects the third slot to come
        // out as an empty string rather than null.
        Assert.Equal(("sonic", "jump", ""), (profile.LeftHandAbility, profile.RightHandAbility, profile.UltaAbility));
        // The expected values are the reply's skin id 3, its gesture 2 and the level 2 of the
        // first listed ability.
        Assert.Equal((3, 2, 2), (profile.CurrentSkin, profile.ControlsCode, profile.Abilities[0].level));
        Assert.Equal(128 / 255f, profile.SkinColor.g, 3);
        Assert.True(profile.Tutor.justReg && profile.Tutor.gameTutorialFinished);
        Assert.Equal(new[] { 6, 7 }, profile.Tutor.gameTutorialSteps);
        Assert.Equal(2, profile.KillChestData.progress);
    }

    [Fact]
    public void LibraryReplyIsReadBackByTheAbilityLookups()
    {
        const string json = "{\"response\":{" +
            "\"abilities\":[{\"name\":\"jump\",\"rarity\":1},{\"name\":\"sonic\",\"rarity\":2,\"params\":[{\"name\":4," +
            "\"value\":[{\"current\":10,\"delta\":2},{\"current\":12,\"delta\":0}],\"measure\":\"s\",\"byLevel\":true}]}]," +
            "\"rarity\":[{\"id\":1,\"levels\":[]},{\"id\":2,\"levels\":[{\"level\":1,\"fragments\":5,\"credits\":50},{\"level\":2,\"fragments\":9,\"credits\":90}]}]," +
            "\"params\":[{\"id\":3,\"title\":\"Speed\"},{\"id\":4,\"title\":\"Time\"}]},\"requestId\":104}";
        // The same reply text is parsed three times, each time into a different response type that
        // keeps only the part it declares.
        var abilities = JsonUtility.FromJson<MasterResponseData<AbilitiesResponse>>(json).response.abilities;
        var rarities = JsonUtility.FromJson<MasterResponseData<RarityResponse>>(json).response.rarity;
        var parameters = JsonUtility.FromJson<MasterResponseData<ParamsResponse>>(json).response.@params;

        var sonic = AbilitiesLibData.GetByName("sonic", abilities);
        var levels = RarityLibData.GetById(sonic.rarity, rarities).levels;
        // The first parameter of sonic has name 4, which the params table titles Time.
        Assert.Equal("Time", ParamsLibData.GetById(sonic.@params[0].name, parameters).title);
        Assert.Equal((12f, 0f), (sonic.@params[0].value[1].current, sonic.@params[0].value[1].delta));
        Assert.Equal((9, 90), (RarityLevelData.GetByLevel(2, levels).fragments, RarityLevelData.GetByLevel(2, levels).credits));
        // Level 3 is absent from rarity 2's list, yet the lookup is expected to return an entry
        // whose credits read 0 rather than null.
        Assert.Equal(0, RarityLevelData.GetByLevel(3, levels).credits);
    }
}
