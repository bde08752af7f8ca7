using UnityEngine;

using Garmerel.Utils;
using Game.Match;


/// <summary>
/// Shown here without members.
/// </summary>
public class LocalPlayerBehaviour : Game.Actors.IPlayerBehaviour
{
}
