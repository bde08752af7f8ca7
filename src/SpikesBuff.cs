/*
 * Empty Buff subclass that Player selects for the Spikes code.
 */
using BulletSharp;
using UnityEngine;
using Game.Network;
using Game.Actors;
using Game.Buffs;
using Game.Network.SerializableData;

[CreateAssetMenu(fileName = "SpikesBuff", menuName = "Game/Buff/Spikes", order = 1)]
public class SpikesBuff : Buff
{
}
