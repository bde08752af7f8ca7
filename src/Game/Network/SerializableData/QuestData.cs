/*
 * Quest with a type and progress data: float current toward float target, plus a drop number.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct QuestData
	{
		public string type;
		public QuestInternalData data;
	}

	[Serializable]
	public struct QuestInternalData
	{
		public float current;
		public float target;
		public int drop;
	}
}
