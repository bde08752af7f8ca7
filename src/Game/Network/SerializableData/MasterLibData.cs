/*
 * Library request: common ids and authvars plus a filter selecting sections; unlike most requests
 * it has no format field.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterLibData
	{
		public string api;
		public string project;
		public int requestId;
		public int uniqueId;
		public Authvars authvars;
		public MasterLibsFilter filter;
	}
}
