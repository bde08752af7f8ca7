using System;

/// <summary>
/// The server figures the abilities wait on: the network delay a cast waits before it starts.
/// </summary>
public static class EntryPoint
{
    [Serializable]
    public class Temporal
    {
        public float networkDelay;
    }

    [Serializable]
    public class Data
    {
        public Temporal temporal = new Temporal();
    }

    public static Data ServerData = new Data();
}
