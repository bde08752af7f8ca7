/*
 * Empty Buff subclass that Player picks for the Teleport code; it runs the inherited timed VFX
 * sequence.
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

[CreateAssetMenu(fileName = "TeleportBuff", menuName = "Game/Buff/Teleport", order = 1)]
public class TeleportBuff : Buff
{
}
