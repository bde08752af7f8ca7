namespace Garmerel.Notifications
{
    /// <summary>
    /// Reads the notification the app was opened from. Notifications are a device service not
    /// rebuilt here, so the call is kept and does nothing.
    /// </summary>
    public static class LocalNotification
    {
        public static void GetApplyNotification()
        {
        }
    }
}
