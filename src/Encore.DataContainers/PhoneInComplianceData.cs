namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of phone-in compliance data.
    /// </summary>
    public class PhoneInComplianceData : InteractionData
    {
    }
}
