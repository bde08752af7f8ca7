/*
 * Empty Buff subclass that relies entirely on the base behaviour.
 */
using UnityEngine;
using Game.Actors;
using Game.Match;

[CreateAssetMenu(fileName = "FreezingBuff", menuName = "Game/Buff/Freezing", order = 1)]
public class FreezingBuff : Buff
{
}
