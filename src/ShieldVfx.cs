/*
 * Shows a pooled shield effect at half scale under a player's visual container and returns it to
 * the pool on Stop.
 */
using Game.Actors;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "ShieldVfx", menuName = "Game/Vfx/Shield", order = 1)]
public class ShieldVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    private GameObject _primaryVfxRef;
    
    public override void PlayOn(Player target)
    {
        isPlayed = false;

        _primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        _primaryVfxRef.transform.localPosition = Vector3.zero;
        // Only position and scale are set here; rotation is left as Spawn returns it.
        _primaryVfxRef.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    public override void Stop()
    {
        // isPlayed makes Stop act only once per PlayOn.
        if (isPlayed)
            return;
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
