/*
 * Empty Buff subclass; Player applies it for the Shield code through the base VFX sequence.
 */
using BulletSharp;
using UnityEngine;
using Game.Network;
using Game.Entity;
using Game.Actors;
using Utils.Delegates.Shared;
using Utils.Optimizations;
using Game.Match;
using Game.Vfx;
using Game.Buffs;
using Game.Network.SerializableData;

[CreateAssetMenu(fileName = "ShieldBuff", menuName = "Game/Buff/Shield", order = 1)]
public class ShieldBuff : Buff
{
}
