/*
 * Ping request with pid and format but no uniqueId.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterPingData
	{
		public string api;
		public string project;
		public Authvars authvars;
		public int pid;
		public int requestId;
		public Format format;
	}
}
