namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Data container of a piece of equipment.
    /// </summary>
    public class EquipmentData
    {
        /// <summary>
        /// Gets or sets the type of equipment.
        /// </summary>
        public EquipmentType EquipmentType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }
    }
}
