using System.Collections.Generic;
using Encore.DataContainers.Communications;
using Encore.DataContainers.Security;

namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to patient notifications.
    /// </summary>
    public interface INotificationDataAccess
    {
        /// <summary>
        /// Gets the patient's notifications of a category.
        /// </summary>
        IList<AccessLevelCarrier<PatientNotification>> GetNotificationsByPatient(int patientID, NotificationCategory category);

        /// <summary>
        /// Deletes a notification.
        /// </summary>
        void DeleteNotification(int notificationID);

        /// <summary>
        /// Inserts a notification.
        /// </summary>
        void InsertNotification(PatientNotification notification);
    }
}
