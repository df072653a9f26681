namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// How a prescription was delivered.
    /// </summary>
    public enum PrescriptionTypes
    {
        Standard,
        SmartCard,
        SDCard,
        Modem,
        Direct,
        OutsideEncore,
        RxDownload
    }
}
