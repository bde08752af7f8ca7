/*
 * Price nesting: PriceData has a type and PriceValueData values, each holding PriceLibData entries
 * whose data carries an amount.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct PriceData
	{
		public string type;
		public PriceValueData[] value;
	}

	[Serializable]
	public struct PriceItemLibData
	{
		public int amount;
	}
	
	[Serializable]
	public struct PriceLibData
	{
		public int _id;
		public PriceItemLibData data;
	}
	
	[Serializable]
	public struct PriceValueData
	{
		public PriceLibData[] price;
	}
}
