/*
 * Frames game-server traffic, with the header format chosen by protocol and packetId. UDP sends no
 * header and a read takes the whole buffer as the payload. On TCP with packetId 0 it uses
 * big-endian and a 16-bit value plus a 32-bit length, as the lobby does; otherwise it switches to
 * little-endian with a 16-bit length only.
 */
using Garmerel.Utils;
using Garmerel.Network;
using UnityEngine;
using NetConnection = Garmerel.Network.NetConnection;

public class NetGameConnection : NetConnection {
	public NetGameConnection(System.Net.Sockets.ProtocolType type)
		: base(type, 65536) {
	}

	//------------------------------------------------------------------------------------------
	protected override int ReadHeader() {
		// A UDP read has no length prefix, so the full buffer length is returned as the payload
		// size.
		if (protocol == System.Net.Sockets.ProtocolType.Udp)
			return readBuffer.Length;

		if (packetId == 0) {
			LittleEndian = false;
			readBuffer.ReadInt16();
			return readBuffer.ReadInt32();
		}

		LittleEndian = true;
		var length = readBuffer.ReadUInt16();
		return length;
	}

	//------------------------------------------------------------------------------------------
	protected override void WriteHeader(NetPacket packet) {
		if (protocol == System.Net.Sockets.ProtocolType.Udp)
			return;

		if (packetId == 0) {
			LittleEndian = false;
			sendBuffer.WriteInt16(0x21D);
			sendBuffer.WriteInt32(packet.Length);
		} else {
			LittleEndian = true;
			sendBuffer.WriteInt16((short)packet.Length);
		}
	}
}
