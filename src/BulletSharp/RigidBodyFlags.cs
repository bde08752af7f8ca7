using System;

namespace BulletSharp
{
    /// <summary>
    /// Each member is a separate bit. EnableGyroscopicForce shares bit 3 with
    /// EnableGyroscopicForceImplicitBody, so the two names are interchangeable.
    /// </summary>
    [Flags]
    public enum RigidBodyFlags
    {
        None = 0,
        DisableWorldGravity = 1 << 0,
        EnableGyroscopicForceExplicit = 1 << 1,

        EnableGyroscopicForceImplicitWorld = 1 << 2,

        EnableGyroscopicForceImplicitBody = 1 << 3,

        /// <summary>
        /// Uses the body's frame for gyroscopic force computation for less angular drift.
        /// </summary>
        EnableGyroscopicForce = 1 << 3
    }
}
