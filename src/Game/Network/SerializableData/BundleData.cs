/*
 * Serializable bundle reference: a file string and a crc string.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BundleData {
		public string file;
		public string crc;
	}
}
