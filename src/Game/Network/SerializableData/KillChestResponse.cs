/*
 * Kill-chest library reply; each entry lists weighted chest choices plus a kill count, cooldown,
 * maximum count and id.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct KillChestResponse
	{
		public KillChestResponseData[] killChest;
		[Serializable]
		public struct KillChestResponseData
		{
			public killChestChestsData[] chests;
			
			/// <summary>
			/// Each weight is paired with one chest number.
			/// </summary>
			[Serializable]
			public struct killChestChestsData
			{
				public int weight;
				public int chest;
			}

			public int countKills;

			public int cooldown;

			public int maxCount;
			public int id;
		}
	}
}
