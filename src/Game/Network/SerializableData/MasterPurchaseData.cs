/*
 * Purchase request with platform id, bank id and the store fields sku, packageName and
 * purchaseToken; it has no authvars.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterPurchaseData
	{
		public string api;

		public string project;

		public string platformId;
		public int requestId;

		public int uniqueId;
		public string bankId;

		public string sku;

		public string packageName;

		public string purchaseToken;

		public Format format;
	}
}
