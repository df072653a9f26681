namespace Encore.DataContainers
{
    /// <summary>
    /// Units of a duration.
    /// </summary>
    public enum DurationTypes
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months
    }
}
