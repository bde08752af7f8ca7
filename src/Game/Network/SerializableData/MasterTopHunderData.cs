/*
 * Top list request made of the common master fields and a pid.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterTopHunderData
	{
		public string api;
		public string project;
		public Authvars authvars;
		public int pid;
		public int requestId;
		public int uniqueId;
		public Format format;
	}
}
