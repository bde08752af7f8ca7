/*
 * Scalar element type codes 0 to 5 in declaration order.
 */
namespace BulletSharp
{
    public enum PhyScalarType
    {
        Float = 0,
        Double,
        Integer,
        Short,
        FixedPoint88,
        UChar
    }
}
