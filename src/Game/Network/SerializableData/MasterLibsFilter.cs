/*
 * One string per library section, from control to killChest, forming the filter of a library
 * request. The @ prefix on params lets the keyword be used as the field name, which is params
 * itself.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct MasterLibsFilter
	{
		public string control;
		public string scene;
		public string skin;
		public string currency;
		public string bank;
		public string market;
		public string marketSection;
		public string locale;
		public string ad;
		public string rarity;
		public string abilities;
		public string chest;
		public string chestType;
		public string rank;
		public string battleChest;
		public string stages;
		public string level;
		public string @params;
		public string vfx;
		public string radius;
		public string tutorial;
		public string notifications;
		public string killChest;
	}
}
