/*
 * Serializable named drop that holds an array of detailed drop entries.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestDropData
	{
		public string name;
		public ChestDropDetailedData[] content;
	}
}
