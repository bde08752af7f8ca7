/*
 * Creates Player and Meal objects from their data and a prefab GameObject.
 */
using Game.Actors;
using Game.Entity;
using Game.Pawns;
using UnityEngine;

namespace Game.Level {
	public interface ILevelBehaviour {
		Player CreateBall(PlayerData data, GameObject prefab);
		Meal CreateMeal(MealData data, GameObject prefab);
	}
}
