/*
 * Memberless Buff subclass, exposed in the asset menu, that uses the base behaviour.
 */
using BulletSharp;
using UnityEngine;
using Game.Network;
using Game.Actors;
using Game.Buffs;
using Game.Network.SerializableData;
using Garmerel.Utils;

[CreateAssetMenu(fileName = "MasherBuff", menuName = "Game/Buff/Masher", order = 1)]
public class MasherBuff : Buff
{
}
