using UnityEngine;

using Garmerel.Utils;
using Game.Match;


/// <summary>
/// Sets a player's mass and radius at once, for a match played without a server.
/// </summary>
public class LocalPlayerBehaviour : Game.Actors.IPlayerBehaviour
{
    public void SetMass(float val, float radius, Game.Actors.Player applyTo)
    {
        applyTo.data.Mass = val;
        applyTo.data.radius = radius;
        applyTo.visualContainer.transform.localScale = Vector3.one * radius;
    }
}
