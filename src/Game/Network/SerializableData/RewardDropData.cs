/*
 * Reward drop reference by id, listed in UserLevelLibData.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct RewardDropData
	{
		public int id;
	}
}
