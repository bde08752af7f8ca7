/*
 * Groups credits and hard amounts; HackCurrencyResponse nests this struct as currency.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct HackCurrencyData
	{
		public HackCurrency credits;
		public HackCurrency hard;
	}
}
