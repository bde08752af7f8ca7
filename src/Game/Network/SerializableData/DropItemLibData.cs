/*
 * Serializable drop payload holding one chest number; DropLibData nests it under data.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct DropItemLibData
	{
		public int chest;
	}
}
