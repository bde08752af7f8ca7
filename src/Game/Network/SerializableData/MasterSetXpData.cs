/*
 * Experience request: the common master fields plus an integer value for the xp.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct MasterSetXpData
    {
        public string api;

        public string project;

        public Authvars authvars;

        public int requestId;

        public int uniqueId;

        public Format format;

        public int value;
    }
}
