/*
 * Kill-chest progress: a long dropStamp plus counter and progress integers, nested by
 * StatsUserData.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct KillChestAuthorizeResponse
	{
		public long dropStamp;
		public int counter;
		public int progress;
	}
}
