using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;

namespace Garmerel.Native.Crossplatform
{
    /// <summary>
    /// What the device reports about itself. Here the device is this machine running the Android
    /// build: its network interfaces, OS and language; the version is the game assembly's.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Android's mobile network types (TelephonyManager.NETWORK_TYPE_*).
        /// </summary>
        public enum NETWORK_TYPE
        {
            UNKNOWN = 0,
            GPRS = 1,
            EDGE = 2,
            UMTS = 3,
            CDMA = 4,
            EVDO_0 = 5,
            EVDO_A = 6,
            RTT1x = 7,
            HSDPA = 8,
            HSUPA = 9,
            HSPA = 10,
            IDEN = 11,
            EVDO_B = 12,
            LTE = 13,
            EHRPD = 14,
            HSPAP = 15
        }

        private static readonly Version GameVersion = typeof(DeviceInfo).Assembly.GetName().Version;

        public static string Platform
        {
            get { return "android"; }
        }

        public static string OSVersion
        {
            get { return Environment.OSVersion.VersionString; }
        }

        /// <summary>
        /// "major.minor" of the game's version, e.g. "1.0".
        /// </summary>
        public static string BundleVersion
        {
            get { return GameVersion.Major + "." + GameVersion.Minor; }
        }

        public static int VersionCode
        {
            get { return GameVersion.Build; }
        }

        public static string SystemLanguage
        {
            get
            {
                // The language's name, e.g. "English" for en-GB; a system that names none counts
                // as English.
                var culture = CultureInfo.CurrentUICulture;
                if (!culture.IsNeutralCulture)
                    culture = culture.Parent;
                return culture.Name == string.Empty ? "English" : culture.EnglishName;
            }
        }

        public static bool IsWiFiConnected
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);
            }
        }

        /// <summary>
        /// This machine has no mobile radio, so the type is unknown.
        /// </summary>
        public static int NetworkType
        {
            get { return (int)NETWORK_TYPE.UNKNOWN; }
        }

        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// This machine has no accelerometer to switch.
        /// </summary>
        public static void SetAccelerometerState(int state)
        {
        }
    }
}
