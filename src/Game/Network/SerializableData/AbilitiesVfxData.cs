/*
 * Serializable pair of an integer id and a float durations value.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct AbilitiesVfxData {
		public int id;
		public float durations;
	}
}
