/*
 * Material bits; the default is DebugDraw, which has the value 1.
 */
using System;

namespace BulletSharp.SoftBody
{
    [Flags]
    public enum MaterialFlags
    {
        None = 0,
        DebugDraw = 1,
        Default = DebugDraw
    }
}
