/*
 * Bits 1 and 2 for ERP and CFM; None is zero.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum Point2PointFlags
    {
        None = 0,
        Erp = 1,
        Cfm = 2
    }
}
