/*
 * Ad request: the api, project, authvars, id and format fields common to master requests, plus an
 * ad id and an action string.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterAdData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public Format format;

		public int id;

		public int uniqueId;

		public string action;
	}
}
