using System;

/// <summary>
/// An ability's casts as the ability reads them: each cast's mode, precast time and remaining
/// integrity, and the integrity time that sets a mode-0 cast's decrease.
/// </summary>
[Serializable]
public class AbilityData
{
    [Serializable]
    public class Cast
    {
        public int mode;
        public float precast;
        public float integrity;
    }

    public float IntegrityTime;
    public Cast[] casts = new Cast[0];
}

/// <summary>
/// An ability's ammunition; the abilities keep it without reading it.
/// </summary>
[Serializable]
public class AmmoData
{
}
