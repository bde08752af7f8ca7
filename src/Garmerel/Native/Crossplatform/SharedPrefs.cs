using System.IO;
using UnityEngine;

namespace Garmerel.Native.Crossplatform
{
    /// <summary>
    /// The device's own key-value store, kept here in the engine's preferences, plus plain files
    /// under the app's data folder.
    /// </summary>
    public static class SharedPrefs
    {
        private const string UniqueIdKey = "UniqueId";

        /// <summary>
        /// Empty until an id has been stored.
        /// </summary>
        public static string UniqueId
        {
            get { return PlayerPrefs.GetString(UniqueIdKey, string.Empty); }
            set { PlayerPrefs.SetString(UniqueIdKey, value); }
        }

        /// <summary>
        /// Writes value to persistentDataPath + dir + "/" + fileName, creating the folder.
        /// </summary>
        public static void Save(string dir, string fileName, string value)
        {
            var path = Application.persistentDataPath + dir;
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, fileName), value);
        }
    }
}
