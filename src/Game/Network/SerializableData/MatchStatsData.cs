/*
 * Last match stats: meals, max and gained mass, kills, deaths, score, rank, and float rating and
 * xp.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MatchStatsData
	{
		public int meals;
		public float maxmass;
		public float gainedmass;
		public int kills;
		public int deaths;
		public int score;
		public int rank;
		public float rating;
		public float xp;
	}
}
