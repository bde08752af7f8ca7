/*
 * Serializable wrapper that nests client settings under the client field.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ClientLibData
	{
		public ClientData client;
	}
}
