/*
 * Empty Buff subclass that Player selects for the Vampirism code.
 */
using BulletSharp;
using UnityEngine;
using Game.Network;
using Game.Actors;
using Game.Buffs;
using Garmerel.Utils;

[CreateAssetMenu(fileName = "VampirismBuff", menuName = "Game/Buff/Vampirism", order = 1)]
public class VampirismBuff : Buff
{
}
