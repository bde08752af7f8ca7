/*
 * Position solver kinds numbered 0 to 3 in declaration order.
 */
namespace BulletSharp.SoftBody
{
    public enum PositionSolver
    {
        Linear = 0,
        Anchors,
        RigidContacts,
        SoftContacts
    }
}
