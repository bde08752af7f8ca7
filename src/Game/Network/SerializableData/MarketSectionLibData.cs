/*
 * One market section: an id and a title.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketSectionLibData
	{
		public int id;
		public string title;
	}
}
