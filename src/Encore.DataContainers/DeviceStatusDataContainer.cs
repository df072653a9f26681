namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of the status of a therapy device.
    /// </summary>
    public class DeviceStatusDataContainer
    {
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the auto-trial days issued.
        /// </summary>
        public int AutoTrialRxDaysIssued { get; set; }

        /// <summary>
        /// Gets or sets the auto-trial days used.
        /// </summary>
        public int AutoTrialRxDaysUsed { get; set; }
    }
}
