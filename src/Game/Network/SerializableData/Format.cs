/*
 * Two strings naming serialize and compress settings, sent in the format field of most master
 * requests.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct Format
	{
		public string serialize;
		public string compress;
	}
}
