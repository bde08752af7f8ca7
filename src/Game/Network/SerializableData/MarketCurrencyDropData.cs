/*
 * List of currency drops, each holding only an amount.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketCurrencyDropData
	{
		public MarketCurrencyDropLibData[] drop;
	}
}
