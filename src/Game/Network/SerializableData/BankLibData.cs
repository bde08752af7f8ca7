/*
 * Serializable bank entry: ids, targeting, currency, amount, price, type, order and display text.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BankLibData {
		public int id;

		public string commonId;
		/// <summary>
		/// An array of per-platform entries, unlike the single commonId string.
		/// </summary>
		public PlatformLibData[] platformId;

		public int targeting;
		public int currency;
		public int amount;
		public int price;
		public int type;
		public int order;

		public string title;
		public string description;
		public string preview;
		public string picture;
	}
}
