/*
 * Serializable chest reset settings: a count, a price array and a multiplier.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestData
	{
		public int resetCount;
		public int[] resetPrice;
		public int resetMultiplier;
	}
}
