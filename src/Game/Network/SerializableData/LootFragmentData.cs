/*
 * A named fragment with an integer count.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct LootFragmentData
    {
        public string name;
        public int count;
    }
}
