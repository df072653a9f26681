namespace Obtedex.HL7.HL7Encore.DataContainers
{
    /// <summary>
    /// HL7 settings of a company.
    /// </summary>
    public class HL7Settings
    {
        /// <summary>
        /// Gets or sets whether HL7 is enabled.
        /// </summary>
        public bool HL7Enabled { get; set; }

        /// <summary>
        /// Gets or sets whether prescriptions are polled for.
        /// </summary>
        public bool PollForPrescriptions { get; set; }

        /// <summary>
        /// Gets or sets whether only active orders are processed.
        /// </summary>
        public bool OnlyActiveOrders { get; set; }

        /// <summary>
        /// Gets or sets what triggers the results ("aut" or "not").
        /// </summary>
        public string ResultsTrigger { get; set; }
    }
}
