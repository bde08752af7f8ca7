/*
 * Per-player result row of a match; StatsResponse carries an array of these as lastGameExtend.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ExtMatchStatsData
	{
		public int id;
		public string nickname;
		public int kills;
		public int deaths;
		public float gainedmass;
		public float score;
		public int rating;
	}
}
