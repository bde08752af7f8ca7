/*
 * Shows a pooled spikes effect at half scale on a player's ball and recycles it on Stop.
 */
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "SpikesVfx", menuName = "Game/Vfx/Spikes", order = 1)]
public class SpikesVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;

    public override void PlayOn(Player target)
    {
        isPlayed = false;

        // Parented to the ball's transform rather than the visual container, so the spikes follow
        // the ball's own transform.
        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.ball.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        _primaryVfxRef.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        _primaryVfxRef.transform.localRotation = Quaternion.Euler(0, -90, 0);
    }

    public override void Stop()
    {
        // One recycle per play: isPlayed stays true until the next PlayOn.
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
