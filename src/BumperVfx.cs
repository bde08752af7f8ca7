/*
 * Attaches a pooled bumper effect to a player's visual container on PlayOn and returns it to the
 * pool on Stop.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenu(fileName = "BumperVfx", menuName = "Game/Vfx/Bumper", order = 1)]
public class BumperVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        isPlayed = false;

        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        // The effect sits one unit down and half a unit forward in the container's local space,
        // turned 90 degrees about Y.
        _primaryVfxRef.transform.localPosition = new Vector3(0, -1, 0.5f);
        _primaryVfxRef.transform.localScale = Vector3.one;
        _primaryVfxRef.transform.localRotation = Quaternion.Euler(0, 90, 0);
    }

    public override void Stop()
    {
        // isPlayed is set only after a recycle, so repeated Stop calls do nothing until the next
        // PlayOn.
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
