namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Data container of an accessory prescription.
    /// </summary>
    public class AccessoryPrescriptionData : PrescriptionData
    {
    }
}
