/*
 * Soft body joint kinds: linear 0, angular 1 and contact 2.
 */
namespace BulletSharp.SoftBody
{
    public enum JointType
    {
        Linear = 0,
        Angular,
        Contact
    }
}
