/*
 * Wraps the market entry array in a field named market.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MarketResponse
	{
		public MarketLibData[] market;
	}
}
