/*
 * A market drop identified by its name alone.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketDropLibData
	{
		public string name;
	}
}
