/*
 * Stats request: the common master fields, a pid, and a networkType string.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct MasterStatsData
    {
        public string api;

        public string project;

        public Authvars authvars;

        public int pid;

        public int requestId;

        public int uniqueId;

        public Format format;

        public string networkType;
    }
}
