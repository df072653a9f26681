using Encore.DataContainers.People;

namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// A notification about a patient.
    /// </summary>
    public class PatientNotification
    {
        /// <summary>
        /// Gets or sets the notification ID.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the patient.
        /// </summary>
        public Patient Patient { get; set; } = new Patient();

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public NotificationCategory Category { get; set; }

        /// <summary>
        /// Gets or sets the event that caused it.
        /// </summary>
        public NotificationEvent Reason { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public NotificationType Type { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Data { get; set; }
    }
}
