namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of VIC90 compliance data.
    /// </summary>
    public class ComplianceVIC90Data : InteractionData
    {
    }
}
