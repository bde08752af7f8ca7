/*
 * Serializable pair of integer weight and chest values.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct BattleChestItemData
	{
		public int weight;
		public int chest;
	}
}
