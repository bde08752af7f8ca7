/*
 * List of market drops, each holding only a name.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketDropData
	{
		public MarketDropLibData[] drop;
	}
}
