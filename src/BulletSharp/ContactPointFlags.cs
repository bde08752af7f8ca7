/*
 * Single-bit contact point state flags; None is zero and the rest combine by OR.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum ContactPointFlags
    {
        None = 0,
        LateralFrictionInitialized = 1 << 0,
        HasContactCfm = 1 << 1,
        HasContactErp = 1 << 2
    }
}
