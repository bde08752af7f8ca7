namespace Garmerel.Notifications
{
    /// <summary>
    /// Schedules the device's local notifications. Notifications are a device service not
    /// rebuilt here, so the call is kept and does nothing.
    /// </summary>
    public static class LocalNotificationManager
    {
        public static void CreateAllNotifications()
        {
        }
    }
}
