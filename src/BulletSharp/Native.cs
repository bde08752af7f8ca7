/*
 * P/Invoke constants: the native library name and the Cdecl calling convention.
 */
using System.Runtime.InteropServices;

namespace BulletSharp
{
    public static class Native
    {
        public const string Dll = "libbulletc";
        public const CallingConvention Conv = CallingConvention.Cdecl;
    }
}
