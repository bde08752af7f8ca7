/*
 * Soft body collision bits grouped under masks; Default is SdfRigidSoft.
 */
using System;

namespace BulletSharp.SoftBody
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        /// <summary>
        /// This mask also covers 0x4 and 0x8, which no member names.
        /// </summary>
        RigidSoftMask = 0xf,
        SdfRigidSoft = 0x0001,
        ClusterConvexRigidSoft = 0x0002,

        SoftSoftMask = 0x30,
        VertexFaceSoftSoft = 0x0010,

        ClusterClusterSoftSoft = 0x0020,

        /// <summary>
        /// Bit 0x40 lies outside both masks.
        /// </summary>
        ClusterSelf = 0x0040,

        Default = SdfRigidSoft
    }
}
