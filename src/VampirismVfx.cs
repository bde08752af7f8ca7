/*
 * Attaches a pooled vampirism effect at 1.5 times scale to a player's visual container and returns
 * it to the pool on Stop.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "VampirismVfx", menuName = "Game/Vfx/Vampirism", order = 1)]
public class VampirismVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        // Reset so that the Stop after this play recycles the new instance; Stop sets it again
        // afterwards.
        isPlayed = false;

        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        _primaryVfxRef.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        _primaryVfxRef.transform.localRotation = Quaternion.identity;
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        // No instance means PlayOn has not run.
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
