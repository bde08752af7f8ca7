/*
 * Serialization option bits 1, 2 and 4; no member is named for zero.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum SerializationFlags
    {
        NoBvh = 1 << 0,
        NoTriangleInfoMap = 1 << 1,
        NoDuplicateAssert = 1 << 2
    }
}
