using Game.Actors;
using Game.Entity;
using Game.Level;
using Game.Pawns;
using UnityEngine;

/// <summary>
/// Empty level behaviour; it adds no members beyond what ILevelBehaviour requires.
/// </summary>
public class LocalLevelBehaviour : ILevelBehaviour
{
}
