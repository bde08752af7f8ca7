/*
 * Serializable wrapper that holds the bank array of entries.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BankResponse {
		public BankLibData[] bank;
	}
}
