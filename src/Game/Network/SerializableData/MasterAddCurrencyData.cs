/*
 * Request with the common master fields plus a currency type string and an integer value to add.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct MasterAddCurrencyData
    {
        public string api;

        public string project;

        public Authvars authvars;

        public int requestId;

        public int uniqueId;

        public Format format;

        public string type;

        public int value;
    }
}
