/*
 * Serializable drop result: a name, a drop array, and options holding an id.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestDropResponse
	{
		public string name;
		public ChestDropData[] drop;
		public ChestDropOptionsData options;
	}
}
