/*
 * Serializable wrapper that holds a drop array of loot chest entries.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestDropFragmentsData {
		public ChestLibLootData[] drop;
	}
}
