/*
 * Plane test result: back 0, colliding 1 and front 2.
 */
namespace BulletSharp
{
    public enum eBT_PLANE_INTERSECTION_TYPE
    {
        BackPlane = 0,
        CollidePlane = 1,
        FrontPlane = 2
    }
}
