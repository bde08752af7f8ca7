/*
 * Serializable credit loot: a type string and an integer amount.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestLootCreditsData {
		public string type;
		public int amount;
	}
}
