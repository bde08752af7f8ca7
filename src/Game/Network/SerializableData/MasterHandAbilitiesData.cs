/*
 * Request sending a hand string array alongside the common master fields.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterHandAbilitiesData
	{
		public string[] hand;

		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;
	}
}
