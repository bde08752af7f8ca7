/*
 * Wraps the rank entry array in a field named rank.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct RankResponse
	{
		public RankLibData[] rank;
	}
}
