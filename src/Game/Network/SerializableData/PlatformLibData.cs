/*
 * Platform name paired with a data string.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct PlatformLibData
	{
		public string platform;
		public string data;
	}
}
