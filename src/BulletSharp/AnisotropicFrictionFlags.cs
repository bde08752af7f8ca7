/*
 * Bit flags for anisotropic friction: zero disables it, 1 and 2 combine.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum AnisotropicFrictionFlags
    {
        FrictionDisabled = 0,
        Friction = 1,
        RollingFriction = 2
    }
}
