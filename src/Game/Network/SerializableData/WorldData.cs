/*
 * World snapshot: the local player, other players, meals, located objects and one boost, plus
 * top-level id, eat, mass, radius and transform arrays.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct WorldData
	{
		[Serializable]
		public struct Boost
		{
			public string name;
			public float duration;
		}

		[Serializable]
		public struct Location
		{
			public int id;
			/// <summary>
			/// Positions and rotations are plain float arrays rather than vector types, so nothing
			/// in the type fixes their length.
			/// </summary>
			public float[] position;
			public float[] quaternion;
		}

		[Serializable]
		public struct Meal
		{
			public int id;
			public float mass;
			public float radius;
			public float[] position;
		}

		[Serializable]
		public struct Player
		{
			public int id;
			public string nickname;
			public float mass;
			public float radius;
			public float[] position;
			public float[] quaternion;
		}
		public Player me;
		public Player[] players;
		public Meal[] meals;
		public Location[] list;
		public Boost boost;
		public int id;
		public int eat;
		public float mass;
		public float radius;
		public float[] position;
		public float[] quaternion;
		public float[] appear;
	}
}
