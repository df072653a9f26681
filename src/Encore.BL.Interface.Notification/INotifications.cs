using Encore.DataContainers.Communications;

namespace Encore.BL.Interface.Notification
{
    /// <summary>
    /// Creates patient notifications.
    /// </summary>
    public interface INotifications
    {
        /// <summary>
        /// Inserts a notification.
        /// </summary>
        void InsertNotfication(PatientNotification notification);
    }
}
