/*
 * Empty Buff subclass that Player uses for the Sonic ability code.
 */
using UnityEngine;
using Game.Actors;
using Game.Managers;
using Utils.Optimizations;
using Game.Vfx;
using Garmerel.Utils;

[CreateAssetMenu(fileName = "SonicBuff", menuName = "Game/Buff/Sonic", order = 1)]
public class SonicBuff : Buff
{
}
