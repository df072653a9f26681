namespace Encore.DataContainers
{
    /// <summary>
    /// Types of patient recalculation.
    /// </summary>
    public enum RecalculationTypes
    {
        DataToMDCi
    }
}
