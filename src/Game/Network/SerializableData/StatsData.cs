/*
 * Lifetime player stats: games, damage, kills, deaths, max damage and mass, meals, plus boost
 * stats.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct StatsData
	{
		public int games;
		public int damage;
		public int kills;
		public int deaths;
		public int maxdamage;
		public float maxmass;
		public int meals;
		public BoostData boosts;
	}
}
