/*
 * Request with the common master fields plus a count of abilities to add.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterAddAbilitiesData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;

		public int count;
	}
}
