/*
 * Error reply generic over T, with system header and an unsigned requestId.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterErrorData<T>
	{
		public T error;
		public system system;
		public UInt32 requestId;
	}
}
