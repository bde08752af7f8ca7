/*
 * Level entry: id, an xp value and an array of reward drops.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct UserLevelLibData
    {
        public int id;
        public int xp;
        public RewardDropData[] drop;
    }
}
