/*
 * Serializable balances: integer credits and integer hard values.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct CurrencyData
	{
		public int credits;
		public int hard;
	}
}
