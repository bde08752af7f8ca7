/*
 * Offset and length pair; the debugger display attribute shows both values.
 */
using System.Diagnostics;

namespace CharacterDemo
{
    [DebuggerDisplay("Offset: {Offset}, Length: {Length}")]
    public struct BspLump
    {
        public int Offset;
        public int Length;
    }
}
