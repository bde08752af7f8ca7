/*
 * Parses hex text into an opaque Color32; e.g. "00FF80" gives red 0, green 255, blue 128, alpha
 * 255.
 */
using System;
using UnityEngine;

namespace Garmerel.Extension
{
    public static class ColorPF
    {
        /// <summary>
        /// "RRGGBB" to an opaque colour.
        /// </summary>
        public static void HexToColor(string hex, out Color32 color)
        {
            var value = Convert.ToUInt32(hex, 16);
            color = new Color32((byte)(value >> 16), (byte)(value >> 8), (byte)value, 255);
        }
    }
}
