/*
 * Parents a pooled precast effect to a player's visual container at its origin for the length of
 * the buff, and recycles it on Stop.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenu(fileName = "PrecastVfx", menuName = "Game/Vfx/Precast", order = 1)]
public class PrecastVfx : BuffVfx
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
        // Repeated Stop calls are ignored once the effect has been recycled, until PlayOn clears
        // the flag.
        if (isPlayed)
            return;
        if (_primaryVfxRef == null)
            return;

        ObjectPool.Recycle(_primaryVfxRef);
        isPlayed = true;
    }

    /// <summary>
    /// Builds the pool that PlayOn draws from.
    /// </summary>
    public override void InitializePool()
    {
        ObjectPool.CreatePool(primaryVfxPrefab, primaryPoolAmount);
    }
}
