using Game.Network.SerializableData;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    [Fact]
    public void LibraryReplyKeepsDefaultsForLeftOutKeys()
    {
        var reply = JsonUtility.FromJson<MasterResponseData<CurrencyResponse>>(
            "{\"requestId\":104,\"response\":{\"currency\":[{\"id\":2,\"name\":\"hard\"}]}}");
        Assert.Equal(104u, reply.requestId);
        Assert.Equal("hard", reply.response.currency[0].name);
        Assert.Null(reply.response.currency[0].title);
        Assert.Null(reply.system.host);
    }
}
