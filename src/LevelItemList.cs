using System;
using UnityEngine;

/// <summary>
/// The match's prefabs: the ball with its nickname and enemy indicator, a meal per kind, and the
/// pooled effects, each with the number to pool.
/// </summary>
[CreateAssetMenu(fileName = "LevelSettings", menuName = "Game/Settings/Level", order = 0)]
public class LevelItemList : ScriptableObject
{
    [Serializable]
    public class PoolItem
    {
        public GameObject prefab;
        public int amount = 1;
    }

    [Serializable]
    public class PlayerItems
    {
        public GameObject prefab;
        public PoolItem nickname;
        public PoolItem enemyIndicator;
    }

    [Serializable]
    public class MealItems
    {
        public GameObject energy;
        public GameObject giria;
        public GameObject magnet;
        public GameObject fire;
        public GameObject shield;
        public GameObject stealth;
    }

    [Serializable]
    public class VfxItems
    {
        public PoolItem groundBoom;
        public PoolItem magnetBeam;
        public PoolItem sparks;
        public PoolItem sparksFloor;
        public PoolItem die;
    }

    public PlayerItems player;
    public MealItems meals;
    public VfxItems vfx;
}
