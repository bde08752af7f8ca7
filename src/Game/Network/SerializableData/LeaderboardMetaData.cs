/*
 * Float rating and games count attached to a round-complete leaderboard row.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct LeaderboardMetaData
    {
        public float rating;
        public int games;
    }
}
