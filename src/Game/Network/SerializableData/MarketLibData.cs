/*
 * Market entry with id, section number, title, description, PriceData price and an array of
 * DropLibData drops.
 */
using System;

namespace Game.Network.SerializableData
{
    [Serializable]
    public struct MarketLibData
    {
        public int id;
        public int section;
        public string title;
        public string description;
        
        public PriceData price;
        public DropLibData[] drop;
    }
}
