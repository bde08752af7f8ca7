/*
 * Serializable pairing of a platform string with its bundle data.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct BundleLibData {
		public string platform;
		public BundleData data;
	}
}
