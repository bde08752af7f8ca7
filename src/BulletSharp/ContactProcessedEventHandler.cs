/*
 * Callback that receives a processed contact point and the two collision objects involved.
 */
namespace BulletSharp
{
    public delegate void ContactProcessedEventHandler(ManifoldPoint cp, CollisionObject body0, CollisionObject body1);
}
