/*
 * Serializable wrapper that holds a drop array of named currency amounts.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct CurrencyDropData {
		public CurrencyLibDropData[] drop;
	}
}
