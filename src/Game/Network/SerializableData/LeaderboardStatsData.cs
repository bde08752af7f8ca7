/*
 * Round stats for one leaderboard row: kills, max and gained mass, and meals.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct LeaderboardStatsData
    {
        public int kills;
        public float maxmass;
        public float gainedmass;
        public int meals;
    }
}
