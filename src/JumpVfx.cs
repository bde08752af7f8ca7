/*
 * Spawns a pooled jump effect under a player's visual container with zero offset, unit scale and
 * no rotation, and recycles it on Stop.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenu(fileName = "JumpVfx", menuName = "Game/Vfx/Jump", order = 1)]
public class JumpVfx : BuffVfx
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
        // Stop is one-shot per play: after a recycle, isPlayed stays true until the next PlayOn
        // clears it.
        if (isPlayed)
            return;
        if (_primaryVfxRef == null)
            return;

        ObjectPool.Recycle(_primaryVfxRef);
        isPlayed = true;
    }

    /// <summary>
    /// Pre-creates primaryPoolAmount copies of the prefab.
    /// </summary>
    public override void InitializePool()
    {
        ObjectPool.CreatePool(primaryVfxPrefab, primaryPoolAmount);
    }
}
