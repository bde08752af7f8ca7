/*
 * Callback for a broadphase pair; it is given the dispatcher and its dispatch info.
 */
namespace BulletSharp
{
    public delegate void NearCallback(BroadphasePair collisionPair, CollisionDispatcher dispatcher, DispatcherInfo dispatchInfo);
}
