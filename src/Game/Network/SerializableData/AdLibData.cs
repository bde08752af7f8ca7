/*
 * Serializable ad entry: an integer id plus title, file and url strings.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct AdLibData {
		public int id;
		public string title;
		public string file;
		public string url;
	}
}
