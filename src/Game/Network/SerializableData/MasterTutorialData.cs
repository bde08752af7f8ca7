/*
 * Tutorial progress request: the common master fields plus a stage name and a step number.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterTutorialData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;

        public string stage;

		public int step;
    }
}
