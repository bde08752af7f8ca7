/*
 * Six-DOF setting bits 0 to 2: CFM normal, CFM stop and ERP stop.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum SixDofFlags
    {
        None = 0,
        CfmNormal = 1 << 0,
        CfmStop = 1 << 1,
        ErpStop = 1 << 2
    }
}
