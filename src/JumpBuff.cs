/*
 * Adds no members to Buff, so it inherits the base VFX sequence as is.
 */
using UnityEngine;
using BulletSharp.Math;
using BulletSharp;
using Game.Actors;
using Game.Match;
using Utils.Optimizations;
using Game.Vfx;

[CreateAssetMenu(fileName = "JumpBuff", menuName = "Game/Buff/Jump", order = 1)]
public class JumpBuff : Buff
{
}
