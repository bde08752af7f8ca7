/*
 * Clear-abilities request carrying only the common master fields and no arguments.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterClearAbilitiesData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;
	}
}
