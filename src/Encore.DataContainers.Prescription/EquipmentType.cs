namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Types of equipment.
    /// </summary>
    public enum EquipmentType
    {
        Device,
        Mask,
        Humidifier,
        Accessory
    }
}
