/*
 * Join request: nickname, skin, color as uint, hand, force flags, a OneSignal id and ip, plus the
 * common master fields.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterJoinData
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
		public ForceData force;
		public string ip;
	}
}
