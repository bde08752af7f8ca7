/*
 * Serializable wrapper that holds an array of ad entries under ad.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct AdResponse {
		public AdLibData[] ad;
	}
}
