/*
 * Request with the common master fields plus one ability name and the count to add for it.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct MasterAddAbilityData
    {
        public string api;

        public string project;

        public Authvars authvars;

        public int requestId;

        public int uniqueId;

        public Format format;

        public string name;

        public int count;
    }
}
