/*
 * One currency drop amount inside MarketCurrencyDropData.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketCurrencyDropLibData
	{
		public int amount;
	}
}
