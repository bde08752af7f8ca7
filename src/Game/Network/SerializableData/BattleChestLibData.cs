/*
 * Serializable battle chest entry: id, number and an array of weighted chest items.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
    public struct BattleChestLibData
	{
		public int id;
		public int number;
		public BattleChestItemData[] chests;
	}
}
