/*
 * Serializable integer counts for each boost kind, plus a total field.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BoostData {
		public int magnet;
		public int rock;
		public int fat;
		public int shield;
		public int stealth;
		public int total;
	}
}
