/*
 * Shows a pooled hedgehog effect at the centre of a player's visual container and hands it back to
 * the pool when Stop is called. A second Stop returns early because isPlayed is already true.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenu(fileName = "HedgehogVfx", menuName = "Game/Vfx/Hedgehog", order = 1)]
public class HedgehogVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        isPlayed = false;

        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        _primaryVfxRef.transform.localScale = Vector3.one;
        _primaryVfxRef.transform.localRotation = Quaternion.identity;
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        // If PlayOn has never run, nothing was spawned and there is nothing to recycle.
        if (_primaryVfxRef == null)
            return;
        
        ObjectPool.Recycle(_primaryVfxRef);
        isPlayed = true;
    }

    public override void InitializePool()
    {
        ObjectPool.CreatePool(primaryVfxPrefab, primaryPoolAmount);
    }
}
