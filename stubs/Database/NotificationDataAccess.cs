// Stand-in for the Encore SQL Server data access of patient notifications: works over Database.Notifications.
using System.Collections.Generic;
using System.Linq;
using Encore.DAL.Interface;
using Encore.DataContainers.Communications;
using Encore.DataContainers.Security;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of patient notifications over the in-memory table.
    /// </summary>
    public class NotificationDataAccess : INotificationDataAccess
    {
        /// <summary>
        /// The patient's notifications of that category.
        /// </summary>
        public IList<AccessLevelCarrier<PatientNotification>> GetNotificationsByPatient(int patientID, NotificationCategory category)
        {
            return Database.Notifications
                .Where(n => n.Patient.AssociatedPerson.Id == patientID && n.Category == category)
                .Select(n => new AccessLevelCarrier<PatientNotification> { Carried = n, AccessLevel = AccessLevelTypes.Full })
                .ToList();
        }

        /// <summary>
        /// Removes the notification with that ID.
        /// </summary>
        public void DeleteNotification(int notificationID)
        {
            Database.Notifications.RemoveAll(n => n.ID == notificationID);
        }

        /// <summary>
        /// Adds the notification under a new ID.
        /// </summary>
        public void InsertNotification(PatientNotification notification)
        {
            notification.ID = Database.Notifications.Select(n => n.ID).DefaultIfEmpty(0).Max() + 1;
            Database.Notifications.Add(notification);
        }
    }
}
