using System;

namespace Encore.DataContainers
{
    /// <summary>
    /// Base data container of a record that belongs to a patient interaction.
    /// </summary>
    public class InteractionData
    {
        /// <summary>
        /// Gets or sets the record ID.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the interaction ID.
        /// </summary>
        public int InteractionID { get; set; }

        /// <summary>
        /// Gets or sets the interaction GUID.
        /// </summary>
        public Guid InteractionGUID { get; set; }

        /// <summary>
        /// Gets or sets the patient ID.
        /// </summary>
        public int PatientID { get; set; }

        /// <summary>
        /// Gets or sets the time of the interaction.
        /// </summary>
        public DateTime InteractionTime { get; set; }
    }
}
