/*
 * Output options for file dumping, bits 1 to 8, combined by OR.
 */
using System;

namespace BulletSharp
{
    [Flags]
    public enum FileVerboseMode
    {
        None = 0,
        ExportXml = 1,
        DumpDnaTypeDefinitions = 2,
        DumpChunks = 4,
        DumpFileInfo = 8
    }
}
