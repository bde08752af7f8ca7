/*
 * Wraps the market section array in a field named marketSection.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketSectionResponse
	{
		public MarketSectionLibData[] marketSection;
	}
}
