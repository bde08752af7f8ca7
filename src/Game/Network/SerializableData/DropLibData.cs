/*
 * Pairs a drop id with its DropItemLibData; MarketLibData carries an array of these.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct DropLibData
	{
		public int id;
		public DropItemLibData data;
	}
}
