/*
 * Spawns a pooled sonic effect under a player's visual container, turned 90 degrees about Y, and
 * recycles it when Stop is called.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "SonicVfx", menuName = "Game/Vfx/Sonic", order = 1)]
public class SonicVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        // Cleared on each play; Stop sets it after recycling, so further Stop calls return early.
        isPlayed = false;

        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        _primaryVfxRef.transform.localScale = Vector3.one;
        _primaryVfxRef.transform.localRotation = Quaternion.Euler(0, 90, 0);
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        // A Stop before any PlayOn finds no instance and returns.
        if (_primaryVfxRef == null)
            return;

        ObjectPool.Recycle(_primaryVfxRef.gameObject);
        isPlayed = true;
    }

    public override void InitializePool()
    {
        ObjectPool.CreatePool(primaryVfxPrefab, primaryPoolAmount);
    }
}
