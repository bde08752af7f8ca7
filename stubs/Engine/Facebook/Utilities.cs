// Stands in for the Facebook SDK's Facebook.Unity.Utilities (TotalSeconds).
using System;

namespace Facebook.Unity
{
    public static class Utilities
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds from 1970-01-01 UTC to the given time (in UTC).
        /// </summary>
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }
}
