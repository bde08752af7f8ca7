/*
 * Velocity solver kinds; Linear, with the value 0, is the only member.
 */
namespace BulletSharp.SoftBody
{
    public enum VelocitySolver
    {
        Linear = 0
    }
}
