/*
 * Serializable currency entry: an id plus title, name and preview strings.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct CurrencyLibData {
		public int id;
		public string title;
		public string name;
		public string preview;
	}
}
