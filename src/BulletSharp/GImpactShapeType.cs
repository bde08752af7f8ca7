/*
 * GImpact shape kind codes 0, 1 and 2 in declaration order.
 */
namespace BulletSharp
{
    public enum GImpactShapeType
    {
        CompoundShape = 0,
        TrimeshShapePart,
        TrimeshShape
    }
}
