namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// Categories of notification.
    /// </summary>
    public enum NotificationCategory
    {
        Clinical
    }
}
