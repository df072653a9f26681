using Encore.BL.Interface.Notification;
using Encore.DAL.Interface;
using Encore.DataContainers.Communications;
using Encore.DI;

namespace Encore.BL
{
    /// <summary>
    /// Creates patient notifications.
    /// </summary>
    public class Notifications : INotifications
    {
        /// <summary>
        /// Inserts a notification.
        /// </summary>
        /// <param name="notification">The notification.</param>
        public void InsertNotfication(PatientNotification notification)
        {
            INotificationDataAccess dataAccess = (INotificationDataAccess)DIContext.GetObject("NotificationDataAccess");
            dataAccess.InsertNotification(notification);
        }
    }
}
