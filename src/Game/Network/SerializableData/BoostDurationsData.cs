/*
 * Serializable float durations for the magnet, rock, shield and stealth boosts.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BoostDurationsData {
		public float magnet;
		public float rock;
		public float shield;
		public float stealth;
	}
}
