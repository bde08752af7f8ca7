/*
 * Connect request with platform id, nickname, pid and index; unlike most master requests it sends
 * no authvars.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterConnectData
	{
		public string api;


		public string project;

		public string platformId;

		public string nickname;

		public int pid;

		public int requestId;

		public int uniqueId;

		public int index;

		public Format format;
	}
}
