/*
 * Round complete leaderboard row: player id, nickname and skin, plus nested stats and meta.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct RoundCompleteLeaderboardData
    {
        public int id;
        public string nickname;
        public int skin;
        public LeaderboardStatsData stats;
        public LeaderboardMetaData meta;
    }
}
