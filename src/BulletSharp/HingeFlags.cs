/*
 * Hinge CFM and ERP setting bits 0 to 3, one each for stop and normal.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum HingeFlags
    {
        None = 0,
        CfmStop = 1 << 0,
        ErpStop = 1 << 1,
        CfmNormal = 1 << 2,
        ErpNormal = 1 << 3
    }
}
