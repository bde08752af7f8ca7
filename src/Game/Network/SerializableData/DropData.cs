using System;

namespace Game.Network.SerializableData {
	/// <summary>
	/// Pairs a name with its loot content.
	/// </summary>
	public partial struct DropData {
		public string name;
		public LootChestData[] content;
	}
}
