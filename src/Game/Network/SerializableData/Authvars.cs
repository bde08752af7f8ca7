/*
 * Serializable auth values; Ref and Try are capitalized because lowercase ref and try are C#
 * keywords.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct Authvars {
		public string platformId;
		public string Ref;
		public bool Try;
		public int inviteId;
		public string sig;
		public string locale;
	}
}
