/*
 * Reply header: system info, request ids and an event name.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterCommonData
	{
		public system system;

		public int requestId;

		public int uniqueId;

		public string @event;
	}
}
