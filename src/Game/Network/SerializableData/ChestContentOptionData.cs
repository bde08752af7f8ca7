/*
 * Serializable integer count, rarity, min and max for chest contents.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestContentOptionData
	{
		public int count;
		public int rarity;
		public int min;
		public int max;
	}
}
