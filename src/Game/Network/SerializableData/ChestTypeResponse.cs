/*
 * Serializable wrapper that holds a single chestType entry, not an array.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestTypeResponse {
		public ChestTypeLibData chestType;
	}
}
