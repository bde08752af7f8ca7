/*
 * Request sending a nickname together with the common master fields.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterNickNameData
	{
		public string nickname;

		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;
	}
}
