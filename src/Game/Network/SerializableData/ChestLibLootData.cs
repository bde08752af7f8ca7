/*
 * Serializable loot entry that holds an array of fragment content groups.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestLibLootData {
		public ChestLootFragmentsData[] content;
	}
}
