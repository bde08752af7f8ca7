/*
 * Serializable group that holds an array of loot fragment items.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestLootFragmentsData {
		public LootFragmentData[] items;
	}
}
