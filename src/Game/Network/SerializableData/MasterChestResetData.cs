/*
 * Chest reset request carrying only the common master fields and no other parameters.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterChestResetData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;
	}
}
