namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// Types of notification.
    /// </summary>
    public enum NotificationType
    {
        Rx,
        HL7Order
    }
}
