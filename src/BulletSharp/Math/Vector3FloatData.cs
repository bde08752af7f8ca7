/*
 * Fixed buffer of four floats, 16 bytes; indexing it needs unsafe code.
 */
using System;
using System.Runtime.InteropServices;

namespace BulletSharp.Math
{
	[StructLayout(LayoutKind.Sequential)]
	unsafe struct Vector3FloatData
	{
		public fixed float floats[4];
	}
}
