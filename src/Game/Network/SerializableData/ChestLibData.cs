/*
 * Serializable chest library entry: id, type, rank, title and an array of drops.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ChestLibData
	{
		public int id;
		public int type;
		public int rank;
		public string title;
		public DropData[] drop;
	}
}
