/*
 * Serializable wrapper that holds the abilities array of library entries.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct AbilitiesResponse {
		public AbilitiesLibData[] abilities;
	}
}
