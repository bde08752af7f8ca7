/*
 * Marks a player's starting position with a pooled teleport point on PlayOn. On Stop it recycles
 * the point and, one second later, shows the primary effect on the player for one more second. The
 * delayed part runs as a coroutine on GameThreadManager's instance.
 */
using System.Collections;
using DG.Tweening;
using Game.Actors;
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;
using Utils.Optimizations;

[CreateAssetMenuAttribute(fileName = "TeleportVfx", menuName = "Game/Vfx/Teleport", order = 1)]
public class TeleportVfx : BuffVfx
{
    public GameObject primaryVfxPrefab;
    public int primaryPoolAmount;

    public GameObject teleportPointPrefab;
    public int teleportPointPoolAmount;

    private Player _target;
    private GameObject _teleportPointRef;

    public override void PlayOn(Player target)
    {
        isPlayed = false;

        _target = target;
        // Spawned at a world position rather than under the player, so the marker stays where the
        // teleport began.
        _teleportPointRef = ObjectPool.Spawn(teleportPointPrefab, target.visualContainer.transform.position);
        _teleportPointRef.transform.localRotation = Quaternion.Euler(-90, 0, 0);
    }

    public override void Stop()
    {
        if (isPlayed)
            return;
        if (_teleportPointRef == null)
            return;

        ObjectPool.Recycle(_teleportPointRef);
        // The coroutine keeps the spawned effect in a local variable, so overlapping runs each
        // recycle their own instance.
        Singleton<GameThreadManager>.Instance.StartCoroutine(ShowTeleportComplete(_target));
        isPlayed = true;
    }

    public override void InitializePool()
    {
        // The primary prefab is pooled here but is only spawned by ShowTeleportComplete.
        ObjectPool.CreatePool(primaryVfxPrefab, primaryPoolAmount);
        ObjectPool.CreatePool(teleportPointPrefab, teleportPointPoolAmount);
    }

    private IEnumerator ShowTeleportComplete(Player target)
    {
        if (target == null)
            yield break;

        yield return new WaitForSeconds(1f);

        var primaryVfxRef = ObjectPool.Spawn(primaryVfxPrefab.gameObject, target.visualContainer.transform);
        primaryVfxRef.transform.localPosition = Vector3.zero;
        primaryVfxRef.transform.localScale = Vector3.one;
        primaryVfxRef.transform.localRotation = Quaternion.identity;
        yield return new WaitForSeconds(1f);

        ObjectPool.Recycle(primaryVfxRef);
    }
}
