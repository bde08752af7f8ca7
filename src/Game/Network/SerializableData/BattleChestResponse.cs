/*
 * Serializable wrapper that holds the battleChest array of library entries.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BattleChestResponse {
		public BattleChestLibData[] battleChest;
	}
}
