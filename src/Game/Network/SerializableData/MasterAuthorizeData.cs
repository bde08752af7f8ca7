/*
 * Authorize request: the common master fields and a pid; MasterAuthorizeDataDebug adds a devBuild
 * flag.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterAuthorizeData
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
