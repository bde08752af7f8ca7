/*
 * Gesture request: the common master fields plus the gesture id.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterGestureData
	{
		public int id;
		public string api;
		public string project;
		public Authvars authvars;
		public int requestId;
		public int uniqueId;
		public Format format;
	}
}
