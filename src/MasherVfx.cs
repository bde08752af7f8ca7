/*
 * Attaches a pooled masher effect to a player's visual container, turned -90 degrees about Y, and
 * returns it to the pool on Stop.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenu(fileName = "MasherVfx", menuName = "Game/Vfx/Masher", order = 1)]
public class MasherVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        // Cleared here so that the Stop following this play recycles the new instance; Stop sets
        // it afterwards.
        isPlayed = false;

        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        _primaryVfxRef.transform.localScale = Vector3.one;
        _primaryVfxRef.transform.localRotation = Quaternion.Euler(0, -90, 0);
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        // Guards against a Stop before any PlayOn.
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
