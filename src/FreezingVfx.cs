/*
 * Plays a pooled freezing effect parented to a player's visual container, centred with identity
 * rotation and unit scale, and recycles it on Stop. InitializePool fills the pool from
 * primaryPoolAmount.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "FreezingVfx", menuName = "Game/Vfx/Freezing", order = 1)]
public class FreezingVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        // Reset so that this play can be stopped; Stop sets it again once it has recycled the
        // effect.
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
