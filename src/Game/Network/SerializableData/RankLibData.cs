/*
 * Rank entry: id, title and an integer at.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct RankLibData
    {
        public int id;
        public string title;
        public int at;
    }
}
