using UnityEngine;

using Garmerel.Utils;
using Garmerel.Influence.Core;
using Game.Match;


/// <summary>
/// Shown here without members.
/// </summary>
public class LocalPlayerBehaviour : Game.Actors.IPlayerBehaviour
{
}
