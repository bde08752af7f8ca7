/*
 * Buff subclass that adds nothing; the base class drives its VFX sequence.
 */
using UnityEngine;
using Game.Actors;
using Game.Match;
using Game.Buffs;
using Game.Managers;
using Garmerel.Utils;

[CreateAssetMenu(fileName = "InvisibilityBuff", menuName = "Game/Buff/Invisibility", order = 1)]
public class InvisibilityBuff : Buff
{
}
