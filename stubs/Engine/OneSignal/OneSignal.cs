// Stands in for the OneSignal push SDK class (global namespace): only the callback type the game names.
public class OneSignal
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
}
