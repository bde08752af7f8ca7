/*
 * Upgrade request: the common master fields plus the name of the ability.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterUpgradeAbilityData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;

		public string name;
	}
}
