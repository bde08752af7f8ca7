/*
 * Daily quest request made of only the common master fields.
 */
using System;


namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterDailyQuestData
	{
		public string api;
		public string project;
		public Authvars authvars;
		public int requestId;
		public int uniqueId;
		public Format format;
	}
}
