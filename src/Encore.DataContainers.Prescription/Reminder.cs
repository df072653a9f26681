using System;
using Encore.DataContainers;

namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// A prescription reminder.
    /// </summary>
    public class Reminder
    {
        /// <summary>
        /// Gets or sets the increment.
        /// </summary>
        public double Increment { get; set; }

        /// <summary>
        /// Gets or sets the unit of the increment.
        /// </summary>
        public DurationTypes DurationType { get; set; }

        /// <summary>
        /// Gets or sets the due date.
        /// </summary>
        public DateTime DueDate { get; set; }
    }
}
