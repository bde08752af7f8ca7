/*
 * Same fields as MasterAuthorizeData plus devBuild, marking a request sent from a development
 * build.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterAuthorizeDataDebug
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int pid;

		public int requestId;

		public int uniqueId;

		public Format format;

		public bool devBuild;
	}
}
