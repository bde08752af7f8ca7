using Game.Actors;
using Game.Entity;
using Game.Level;
using Game.Pawns;
using UnityEngine;
using Utils.Optimizations;

/// <summary>
/// Builds players and meals for a match played without a server: each is spawned at its target
/// position and given its data.
/// </summary>
public class LocalLevelBehaviour : ILevelBehaviour
{
    public Player CreateBall(PlayerData data, GameObject prefab)
    {
        var player = ObjectPool.Spawn(prefab, data.targetPos, Quaternion.identity).GetComponent<Player>();
        player.data.id = data.id;
        player.data.nickname = data.nickname;
        player.data.isLocal = data.isLocal;
        player.SetMass(data.Mass, data.radius);
        return player;
    }

    public Meal CreateMeal(MealData data, GameObject prefab)
    {
        var meal = ObjectPool.Spawn(prefab, data.targetPos, Quaternion.identity).GetComponent<Meal>();
        meal.data.id = data.id;
        meal.data.mass = data.mass;
        meal.data.type = data.type;
        return meal;
    }
}
