/*
 * Wraps the rarity entry array in a field named rarity.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct RarityResponse
	{
		public RarityLibData[] rarity;
	}
}
