/*
 * World kind codes numbered 1 through 5 in declaration order.
 */
namespace BulletSharp
{
    public enum DynamicsWorldType
    {
        Simple = 1,
        Discrete,
        Continuous,
        SoftRigid,
        Gpu
    }
}
