/*
 * Serializable wrapper that holds the chest array of library entries.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestResponse
	{
		public ChestLibData[] chest;
	}
}
