/*
 * Six axis rotation orders, numbered 0 to 5 starting from XYZ.
 */
namespace BulletSharp
{
    public enum RotateOrder
    {
        XYZ = 0,
        XZY,
        YXZ,
        YZX,
        ZXY,
        ZYX
    }
}
