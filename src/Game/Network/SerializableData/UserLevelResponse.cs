/*
 * Wraps the level entries in a field named level.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct UserLevelResponse
    {
        public UserLevelLibData[] level;
    }
}
