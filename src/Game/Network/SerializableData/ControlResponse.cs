/*
 * Serializable reply that nests client settings as control.client.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ControlResponse {
		public ClientLibData control;
	}
}
