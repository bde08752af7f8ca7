/*
 * Skin request: a skin id and uint color plus the common master fields.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterSkinData
	{
		public int id;

		public uint color;

		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public Format format;
	}
}
