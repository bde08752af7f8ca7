/*
 * Session request: the common master fields plus the MasterSessionCapsData describing the client.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterSessionData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public MasterSessionCapsData caps;

		public int requestId;

		public int uniqueId;

		public Format format;
	}
}
