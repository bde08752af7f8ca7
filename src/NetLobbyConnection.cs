/*
 * Frames lobby traffic on TCP with a six-byte header: a fixed 16-bit value that reads skip,
 * followed by the 32-bit payload length. UDP reads fall back to the base class header and UDP
 * writes add no header.
 */
using Garmerel.Network;
using UnityEngine;
using NetConnection = Garmerel.Network.NetConnection;

public class NetLobbyConnection : NetConnection {
    public NetLobbyConnection(System.Net.Sockets.ProtocolType type)
            : base(type, 131072) {
    }

    //------------------------------------------------------------------------------------------
    protected override int ReadHeader() {
        if (protocol == System.Net.Sockets.ProtocolType.Udp)
            return base.ReadHeader();

        readBuffer.ReadInt16();
        return readBuffer.ReadInt32();
    }

    //------------------------------------------------------------------------------------------
    protected override void WriteHeader(NetPacket packet) {
        if (protocol == System.Net.Sockets.ProtocolType.Udp)
            return;

        sendBuffer.WriteInt16(0x21D);
        sendBuffer.WriteInt32(packet.Length);
    }
}
