namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of VIC compliance data.
    /// </summary>
    public class ComplianceVICData : InteractionData
    {
    }
}
