/*
 * Wraps params entries; the @ prefix lets the keyword params be the field name.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct ParamsResponse
    {
        public ParamsLibData[] @params;
    }
}
