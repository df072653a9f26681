namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Data container of a mask prescription.
    /// </summary>
    public class MaskPrescriptionData : PrescriptionData
    {
    }
}
