/*
 * Buff subclass with no members of its own; it uses the base VFX sequence.
 */
using BulletSharp;
using UnityEngine;
using Game.Network;
using Game.Actors;
using Game.Match;
using Game.Managers;
using Garmerel.Utils;

[CreateAssetMenu(fileName = "BumperBuff", menuName = "Game/Buff/Bumper", order = 1)]
public class BumperBuff : Buff
{
}
