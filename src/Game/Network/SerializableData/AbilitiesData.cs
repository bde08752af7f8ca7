/*
 * Serializable ability set: hand as a string array, plus one upgrade string.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct AbilitiesData {
		public string[] hand;
		public string upgrade;
	}
}
