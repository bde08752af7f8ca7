/*
 * Three 16-byte rows laid out in declaration order, 48 bytes in all, to match a native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace BulletSharp.Math
{
	[StructLayout(LayoutKind.Sequential)]
	struct Matrix3x3FloatData
	{
		public Vector3FloatData Element0;
		public Vector3FloatData Element1;
		public Vector3FloatData Element2;
	}
}
