/*
 * Same shape as MasterResponseData but without a requestId.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterResponseEvent<T>
	{
		public T response;

		public system system;
	}
}
