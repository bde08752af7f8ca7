using System;

/// <summary>
/// The configuration read at the app's start; an ability keeps its own part as Config.
/// </summary>
public class BeginOfAppDataInit
{
    [Serializable]
    public class ability
    {
    }
}
