/*
 * Redirect reply generic over T, with system header and an unsigned requestId.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterRedirectData<T>
	{
		public T redirect;
		public system system;
		public UInt32 requestId;
	}
}
