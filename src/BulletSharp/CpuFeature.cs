/*
 * CPU capability bits 1, 2 and 4, combined by OR; None means no feature.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum CpuFeature
    {
        None = 0,
        Fma3 = 1,
        Sse41 = 2,
        BallsHpfp = 4
    }
}
