/*
 * Serializable named currency drop with an integer amount.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct CurrencyLibDropData
	{
		public string name;
		public int amount;
	}
}
