/*
 * Server header: host, double generation and time, and an unsigned pid.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct system
	{
		public string host;
		public Double generation;
		public Double time;
		public UInt32 pid;
	}
}
