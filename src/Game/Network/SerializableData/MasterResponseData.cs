/*
 * Generic reply: a response of type T, the system header and an unsigned requestId.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterResponseData<T>
	{
		public T response;
		public system system;
		public UInt32 requestId;
	}
}
