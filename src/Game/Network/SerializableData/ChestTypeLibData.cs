/*
 * Serializable chest type: an integer id and a title string.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestTypeLibData {
		public int id;
		public string title;
	}
}
