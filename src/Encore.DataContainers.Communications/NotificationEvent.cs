namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// Events that cause a notification.
    /// </summary>
    public enum NotificationEvent
    {
        PrescribedInEncoreOutsideOrder
    }
}
