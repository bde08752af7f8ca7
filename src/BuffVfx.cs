/*
 * Abstract VFX asset, keyed by id, that subclasses play on a player, stop, and pool.
 */
using UnityEngine;
using Game.Actors;

public abstract class BuffVfx : ScriptableObject
{
    public int id;

    public bool isPlayed;

    public abstract void PlayOn(Player target);
    public abstract void Stop();
    public abstract void InitializePool();
}
