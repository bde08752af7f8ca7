/*
 * Checks three engine-facing pieces in isolation. One is the JSON shape of a lobby authorize
 * request. Another is JsonUtility reading a partial reply. The last is UIManager.Init placing a
 * hidden clone of a view under the canvas.
 */
using System.Linq;
using System.Text.Json;
using Game.Network;
using Garmerel.Network;
using Game.Network.SerializableData;
using Game.UI;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    [Fact]
    public void AuthorizeRequestHasTheKeysOfTheProtocol()
    {
        EngineLoop.Reset();
        new GameObject("NetPool").AddComponent<NetPool>();
        var packet = new LobbyRequestBuilder().API(EServerApi.Authorize).WithPlatformId("and.u1").SetProcessId(9).ConvertToNetPacket();
        // The packet is rewound so that ReadString reads the JSON from its first byte.
        packet.Position = 0;
        var json = JsonDocument.Parse(packet.ReadString()).RootElement;

        // This compares the key order as well as the set of keys.
        Assert.Equal("api project authvars pid requestId uniqueId format", string.Join(" ", json.EnumerateObject().Select(p => p.Name)));
        Assert.Equal("{\"platformId\":\"and.u1\",\"Ref\":\"\",\"Try\":false,\"inviteId\":0,\"sig\":\"\",\"locale\":\"\"}", json.GetProperty("authvars").GetRawText());
        Assert.Equal("{\"serialize\":\"\",\"compress\":\"\"}", json.GetProperty("format").GetRawText());
        Assert.Equal(("authorize", "balls-and", 9, 101), (json.GetProperty("api").GetString(), json.GetProperty("project").GetString(),
            json.GetProperty("pid").GetInt32(), json.GetProperty("requestId").GetInt32()));
    }

    [Fact]
    public void ReplyKeepsDefaultsForLeftOutKeys()
    {
        var reply = JsonUtility.FromJson<MasterResponseData<CurrencyResponse>>(
            "{\"requestId\":104,\"response\":{\"currency\":[{\"id\":2,\"name\":\"hard\"}]}}");
        Assert.Equal((104u, "hard"), (reply.requestId, reply.response.currency[0].name));
        // A key missing from the JSON leaves the field at its default, which is null for a string.
        Assert.Null(reply.response.currency[0].title);
    }

    [Fact]
    public void InitPutsAHiddenCopyOfTheViewUnderTheCanvas()
    {
        EngineLoop.Reset();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var view = UIManager.Instance.Init("AlertPopup");

        Assert.Equal(canvas.transform, view.transform.parent);
        // A freshly initialised view is fully transparent and neither takes input nor blocks
        // raycasts.
        Assert.Equal((0f, false, false), (view.CanvasGroup.alpha, view.CanvasGroup.interactable, view.CanvasGroup.blocksRaycasts));
        Assert.Same(view.GetComponent<AlertTransition>(), view.UiTransition);
        // The view is a clone under the canvas, not the prefab loaded from Resources.
        Assert.NotSame(Resources.Load<Transform>("UI/Popups/AlertPopup"), view.transform);
    }
}
