/*
 * Skin library: each skin has an id, system name, color string and title, wrapped in SkinResponse.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct SkinLibData
	{
		public int id;
		public string systemName;
		public string color;
		public string title;
	}

	[Serializable]
	public struct SkinResponse
	{
		public SkinLibData[] skin;
	}
}
