using System;

namespace Game.Network.SerializableData {
	/// <summary>
	/// Content group of DropData.cs's drop; nothing reads its fields.
	/// </summary>
	[Serializable]
	public struct LootChestData {
	}
}
