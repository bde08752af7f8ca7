/*
 * Redirect payload giving project, host and pid.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct RedirectData
	{
		public string project;
		public string host;
		public int pid;
	}
}
