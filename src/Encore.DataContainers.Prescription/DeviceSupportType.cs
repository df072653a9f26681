namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// How a device is supported.
    /// </summary>
    public enum DeviceSupportType
    {
        Modem,
        OutSideEncore
    }
}
