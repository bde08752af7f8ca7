/*
 * Stage library: each stage set has an id, a title and a list of entries with a time, meal mass
 * and message, wrapped in StagesResponse.
 */
using System;


namespace Game.Network.SerializableData
{
	[Serializable]
	public struct StageListData
	{
		public float time;
		public float mealMass;
		public string message;
	}

	[Serializable]
	public struct StagesLibData
	{
		public int id;
		public string title;
		public StageListData[] list;
	}

	[Serializable]
	public struct StagesResponse
	{
		public StagesLibData[] stages;
	}
}
