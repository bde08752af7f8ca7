/*
 * Serializable wrapper that holds the currency array of library entries.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct CurrencyResponse {
		public CurrencyLibData[] currency;
	}
}
