/*
 * Serializable wrapper that holds a drop array of credit chest entries.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct ChestDropCreditData {
		public ChestLibCreditsData[] drop;
	}
}
