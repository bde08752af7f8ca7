/*
 * Serializable connect reply that carries one integer udp field.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ConnectResponse {
		public int udp;
	}
}
