/*
 * Same fields as MasterJoinData except ip, with an extra hack field whose JoinHackData carries the
 * mass and unlock values sent with the join.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct MasterJoinHackData
    {
        public string api;
        public string project;
        public Authvars authvars;
        public int pid;
        public int requestId;
        public int uniqueId;
        public string nickname;
        public int skin;
        public uint color;
        public Format format;
        public string oneSignalId;
        public string[] hand;
        public JoinHackData hack;
        public ForceData force;
    }
}
