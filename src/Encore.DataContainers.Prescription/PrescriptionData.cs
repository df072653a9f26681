using System;
using Encore.DataContainers;

namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Base data container of a prescription.
    /// </summary>
    public class PrescriptionData : InteractionData
    {
        /// <summary>
        /// Gets or sets the person ID of the prescriber.
        /// </summary>
        public int PrescribedByPersonID { get; set; }

        /// <summary>
        /// Gets or sets the person GUID of the prescriber.
        /// </summary>
        public Guid PrescribedByPersonGuid { get; set; }

        /// <summary>
        /// Gets or sets the person ID of the creator.
        /// </summary>
        public int CreatedByPersonID { get; set; }

        /// <summary>
        /// Gets or sets the reminder.
        /// </summary>
        public Reminder Reminder { get; set; } = new Reminder();
    }
}
