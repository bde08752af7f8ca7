/*
 * Client capabilities sent in session requests: language, device, OS, resolution and client.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterSessionCapsData
	{
		public string lang;
		public string device;
		public string os;
		public string resolution;
		public string client;
	}
}
