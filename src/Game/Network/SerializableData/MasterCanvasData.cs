/*
 * Canvas request of five strings; unlike most master requests it has no authvars or requestId.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterCanvasData
	{
		public string api;
		public string external_token;
		public string viewer_id;
		public string project;
		public string pf_output;
	}
}
