/*
 * Market purchase request: the common master fields plus the marketId of the bought entry.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterMarketBuyData
	{
		public string api;

		public string project;

		public Authvars authvars;

		public int requestId;

		public int uniqueId;

		public int marketId;

		public Format format;
	}
}
