/*
 * Mass and unlock values that MasterJoinHackData sends in its hack field.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct JoinHackData
	{
		public int mass;
		public bool unlock;
	}
}
