/*
 * Sequential layout: a 3x3 basis followed by an origin vector.
 */
using System;
using System.Runtime.InteropServices;

namespace BulletSharp.Math
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct TransformFloatData
	{
		public Matrix3x3FloatData Basis;
		public Vector3FloatData Origin;

		/// <summary>
		/// The basis is 3 rows of 4 floats, or 48 bytes, so Origin starts at byte 48.
		/// </summary>
		public const int OriginOffset = 12 * 4;
	}
}
