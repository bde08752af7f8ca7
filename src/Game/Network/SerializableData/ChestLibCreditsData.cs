/*
 * Serializable credit chest: id, type, rank, title and an array of credit loot contents.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestLibCreditsData {
		public int id;
		public int type;
		public int rank;
		public string title;
		public ChestLootCreditsData[] content;
	}
}
