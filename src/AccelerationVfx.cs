/*
 * Parents a pooled acceleration effect to a player's visual container while the buff lasts. For
 * the local player it also tweens the main camera's field of view to 100 over one second. Stop
 * tweens the view back to 80 and then recycles the effect.
 */
using DG.Tweening;
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenu(fileName = "AccelerationVfx", menuName = "Game/Vfx/Acceleration", order = 1)]
public class AccelerationVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;
    private Player _target;

    public override void PlayOn(Player target)
    {
        isPlayed = false;

        // Stored so that Stop can check whether the buffed player is the local one.
        _target = target;
        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        _primaryVfxRef.transform.localScale = Vector3.one;
        _primaryVfxRef.transform.localRotation = Quaternion.Euler(0, -180, 0);

        if (target.data.isLocal)
            Camera.main.DOFieldOfView(100, 1).Play();
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        if (_primaryVfxRef == null)
            return;

        if (_target.data.isLocal)
            Camera.main.DOFieldOfView(80, 1).Play();

        ObjectPool.Recycle(_primaryVfxRef);
        // Stop only runs once per PlayOn, because PlayOn is the only place that clears this flag.
        isPlayed = true;
    }

    public override void InitializePool()
    {
        ObjectPool.CreatePool(primaryVfxPrefab, primaryPoolAmount);
    }
}
