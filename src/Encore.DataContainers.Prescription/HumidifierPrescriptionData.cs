namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Data container of a humidifier prescription.
    /// </summary>
    public class HumidifierPrescriptionData : PrescriptionData
    {
    }
}
