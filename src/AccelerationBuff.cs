/*
 * An asset-creatable Buff subclass that adds no members, so it runs the base VFX sequence
 * unchanged.
 */
using BulletSharp;
using UnityEngine;
using Game.Network;
using Game.Actors;
using Utils.Optimizations;
using Game.Match;
using Game.Vfx;
using Game.Buffs;
using Game.Network.SerializableData;
using Utils.Delegates.Shared;

[CreateAssetMenu(fileName = "AccelerationBuff", menuName = "Game/Buff/Acceleration", order = 1)]
public class AccelerationBuff : Buff
{
}
