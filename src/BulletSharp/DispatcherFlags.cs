/*
 * Dispatcher option bits 1, 2 and 4, combined by OR; None clears them all.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum DispatcherFlags
    {
        None = 0,
        StaticStaticReported = 1,
        UseRelativeContactBreakingThreshold = 2,
        DisableContactPoolDynamicAllocation = 4
    }
}
