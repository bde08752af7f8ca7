/*
 * Tutorial library: entries of id and name in a field named tutorial.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct TutorialResponse
	{
		public TutorialLibData[] tutorial;

		[Serializable]
		public struct TutorialLibData
		{
			public int id;
			public string name;
		}
	}
}
