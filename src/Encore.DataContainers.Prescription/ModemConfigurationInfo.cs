namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Configurations that can be sent to a modem.
    /// </summary>
    public enum ModemConfigurationInfo
    {
        ConfigPatient,
        ConfigMaskReminder,
        ConfigPatientAlarms,
        ConfigInstantMessage
    }
}
