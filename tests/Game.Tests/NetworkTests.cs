/*
 * Unit tests for the network layer. They check NetBuffer and NetPacket byte order and read
 * positions, GPPlayer parsing of a snapshot header, the frame a little-endian lobby connection
 * puts on a loopback TCP socket, the hand list a join request carries during the tutorial, and how
 * a join error with no host is handled. None of them is in the Backend collection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.Managers;
using Game.Network;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Game.User;
using Garmerel.Network;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void NetBufferWritesBigEndianAndReadsBack()
    {
        var buffer = new NetBuffer();
        // 0x21D is written big-endian as 02 1D, and 300 (0x12C) as 00 00 01 2C. Only the first six
        // bytes are compared because Data can be longer than what was written.
        buffer.WriteInt16(0x21D);
        buffer.WriteInt32(300);
        Assert.Equal(new byte[] { 0x02, 0x1D, 0, 0, 0x01, 0x2C }, buffer.Data[..6]);
        buffer.Position = 0;
        Assert.Equal(0x21D, buffer.ReadInt16());
        Assert.Equal(300, buffer.ReadInt32());
    }

    [Fact]
    public void NetBufferReadsBackSixtyFourBitValuesAndDoublesInEitherByteOrder()
    {
        // Both byte orders must round-trip a negative long, an unsigned value with its top bit
        // set, and a large double. The mixed byte values mean any swapped pair would change the
        // result.
        foreach (var little in new[] { false, true })
        {
            var buffer = new NetBuffer { LittleEndian = little };
            buffer.WriteInt64(-0x123456789ABCDEF);
            buffer.WriteUInt64(0xFEDCBA9876543210);
            buffer.WriteDouble(-2.5e300);
            buffer.Position = 0;
            Assert.Equal(-0x123456789ABCDEF, buffer.ReadInt64());
            Assert.Equal(0xFEDCBA9876543210, buffer.ReadUInt64());
            Assert.Equal(-2.5e300, buffer.ReadDouble());
        }
    }

    [Fact]
    public void NetBufferReadsFromWhereAnEarlierReadStopped()
    {
        var buffer = new NetBuffer();
        buffer.WriteString("#abc");
        buffer.Position = 0;
        buffer.ReadInt8();
        // Four bytes cannot be read at this point; the exception is expected.
        Assert.Throws<EndOfStreamException>(() => buffer.ReadBytes(new byte[4]));
        // Requires that the string read begins right after the byte ReadInt8 took, with the failed
        // ReadBytes having left the position there.
        Assert.Equal("abc", buffer.ReadString());
    }

    [Fact]
    public void PlayerSnapshotTakesTheGroundFlagFromTheHeadersTopBit()
    {
        // 0x80|32 is 160: the top bit set gives ground true, and 160 & 127 gives id 32. Header 5
        // has no top bit, so id is 5 and ground is false.
        foreach (var (header, ground) in new[] { (0x80 | 32, true), (5, false) })
        {
            var packet = new NetPacket { LittleEndian = true };
            packet.WriteInt8((byte)header);
            packet.WriteBytes(new byte[8]);
            packet.WriteUInt16(3);
            packet.WriteString("Ann");
            // Trailing zero bytes let the parse run to its end; only id, ground flag and nickname
            // are compared.
            packet.WriteBytes(new byte[19]);
            packet.Position = 0;
            var player = new GPPlayer();
            GPPlayer.FromPacket(packet, ref player);
            Assert.Equal((header & 127, ground, "Ann"), (player.id, player.isGround, player.nickname));
        }
    }

    [Fact]
    public void LittleEndianConnectionSendsItsHeaderLittleEndian()
    {
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var connection = new NetLobbyConnection(ProtocolType.Tcp) { LittleEndian = true };
        var connected = false;
        connection.OnConnect += () => connected = true;
        connection.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using var client = listener.AcceptTcpClient();
        // OnConnect is raised only from InvokeEvents, so the loop polls it for up to 300 × 10 ms.
        for (int i = 0; i < 300 && !connected; i++)
        {
            Thread.Sleep(10);
            connection.InvokeEvents();
        }
        var packet = new NetPacket();
        packet.WriteInt8(7);
        connection.Send(packet);
        var frame = new byte[7];
        // Makes the read fail after 3 s instead of hanging if no frame arrives.
        client.ReceiveTimeout = 3000;
        client.GetStream().ReadExactly(frame);
        connection.Disconnect();
        listener.Stop();
        // 1D 02 is the 0x21D header byte-swapped from the big-endian test above, then length 1 in
        // four little-endian bytes, then the payload byte 7.
        Assert.Equal(new byte[] { 0x1D, 0x02, 1, 0, 0, 0, 7 }, frame);
    }

    [Fact]
    public void TutorialSlotWithNoEntryKeepsItsPlaceInTheHand()
    {
        EngineLoop.Reset();
        new GameObject("NetPool", typeof(NetPool));
        new GameObject("TutorialManager").AddComponent<TutorialManager>();
        LocalData.Instance.SetTutorial(true, false, false, new int[0], false, false, new int[0]);
        // The first tutorial slot has no ability, and the right hand and ulta are set so that the
        // built hand can be predicted.
        RemoteMutableData.controlData.response.control.client.tutorial.abilities.hand = new[] { "", "spikes" };
        LocalData.Instance.LeftHandAbility = LocalData.Instance.RightHandAbility = "";
        LocalData.Instance.UltaAbility = "sonic";

        var packet = new LobbyRequestBuilder().API(EServerApi.Join).SetPlayerInfo().SetHandAbilities().ConvertToNetPacket();
        packet.Position = 0;

        // The empty slot keeps its place: the tutorial hand "", "spikes" followed by the ulta
        // "sonic".
        Assert.Contains("\"hand\":[\"\",\"spikes\",\"sonic\"]", packet.ReadString());
    }

    [Fact]
    public void JoinErrorWithNoHostIsHandledAndItsPacketReleased()
    {
        EngineLoop.Reset();
        new GameObject("NetPool", typeof(NetPool));
        new GameObject("Canvas").AddComponent<Canvas>();
        // The reply has uniqueId -1 and an error, so there is no host to join. The wait ends once
        // a packet is back in the pool.
        var lobby = FoundationTests.ReceiveFromLobby("{\"event\":\"join\",\"requestId\":0,\"uniqueId\":-1,\"error\":{\"type\":\"request\",\"message\":\"no room\"}}",
            () => NetPool.Instance.Size > 0);
        // Exactly one packet in the pool means the reply's packet was released once.
        Assert.Equal(1, NetPool.Instance.Size);
        // The failed join leaves no host name set.
        Assert.Equal("", lobby.Hostname);
    }
}
