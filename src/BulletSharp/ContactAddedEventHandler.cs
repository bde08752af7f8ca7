/*
 * Callback for an added contact: the contact point, then the wrapper, part id and index of each
 * object.
 */
namespace BulletSharp
{
    public delegate void ContactAddedEventHandler(ManifoldPoint cp, CollisionObjectWrapper colObj0Wrap, int partId0, int index0,
        CollisionObjectWrapper colObj1Wrap, int partId1, int index1);
}
