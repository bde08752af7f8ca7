/*
 * File property bits, one for each power of two from 1 to 128, so all of them fit in one byte.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum FileFlags
    {
        None = 0,
        OK = 1,
        VoidIs8 = 2,
        EndianSwap = 4,
        File64 = 8,
        BitsVaries = 16,
        VersionVaries = 32,
        DoublePrecision = 64,
        BrokenDna = 128
    }
}
