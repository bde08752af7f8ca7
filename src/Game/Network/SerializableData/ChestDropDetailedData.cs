/*
 * Serializable named entry that holds an array of drop content names.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestDropDetailedData
	{
		public string name;
		public ChestDropContentData[] content;
	}
}
