/*
 * One top list row: platform id, nickname, rating and max mass.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct TopHundredData
	{
		public string platform_id;
		public string nickname;
		public float rating;
		public float maxmass;
	}
}
