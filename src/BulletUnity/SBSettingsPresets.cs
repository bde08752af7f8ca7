/*
 * Soft body setting preset names, numbered 0 to 8 with Default first.
 */
namespace BulletUnity
{
    public enum SBSettingsPresets
    {
        Default = 0,
        Cloth,
        Rope,
        ConvexHull,
        Pressurized,
        Aerodynamic,
        Volume,
        ShapeMatching,
        ropeStick
    }
}
