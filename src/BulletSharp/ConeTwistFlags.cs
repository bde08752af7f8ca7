/*
 * Single-bit flags, combined by OR: linear CFM, linear ERP and angular CFM.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum ConeTwistFlags
    {
        None = 0,
        LinearCfm = 1 << 0,
        LinearErp = 1 << 1,
        AngularCfm = 1 << 2
    }
}
