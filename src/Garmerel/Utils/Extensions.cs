using System;
using System.Globalization;
using Game.User;
using UnityEngine;

namespace Garmerel.Utils
{
    public static class Extensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The locale the player chose, else the system language as a two-letter code ("en" when
        /// the system names none).
        /// </summary>
        public static string GetLocale()
        {
            if (!string.IsNullOrEmpty(LocalData.Instance.Locale))
                return LocalData.Instance.Locale;

            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return language == "iv" ? "en" : language;
        }

        public static long GetTimestampInMilliseconds()
        {
            return (long)(DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, as local time.
        /// </summary>
        public static DateTime JavaTimeStampToDateTime(this double javaTimeStamp)
        {
            return UnixEpoch.AddMilliseconds(javaTimeStamp).ToLocalTime();
        }

        public static float Remap(this float value, float from1, float to1, float from2, float to2)
        {
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }

        public static string FirstLetterToUpper(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            return char.ToUpper(str[0]) + str.Substring(1);
        }

        /// <summary>
        /// "RRGGBB" (opaque) or "RRGGBBAA".
        /// </summary>
        public static Color ToColor(this string hex)
        {
            if (hex.Length <= 6)
                hex += "FF";
            var value = Convert.ToUInt32(hex, 16);
            return new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
        }

        /// <summary>
        /// "RRGGBBAA".
        /// </summary>
        public static string ToHex(this Color32 color)
        {
            return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
        }

        /// <summary>
        /// A slide towards one side becomes the slide from that side into the centre.
        /// </summary>
        public static EUIAnimationEffect ConvertToCenter(this EUIAnimationEffect effect)
        {
            switch (effect)
            {
                case EUIAnimationEffect.SlideLeft:
                    return EUIAnimationEffect.SlideLeftToCenter;
                case EUIAnimationEffect.SlideRight:
                    return EUIAnimationEffect.SlideRightToCenter;
                default:
                    return effect;
            }
        }
    }
}
