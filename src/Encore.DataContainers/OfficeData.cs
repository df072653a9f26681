namespace Encore.DataContainers
{
    /// <summary>
    /// Data container of an office.
    /// </summary>
    public class OfficeData
    {
        /// <summary>
        /// Gets or sets the time zone offset in hours.
        /// </summary>
        public double TimeZoneOffset { get; set; }
    }
}
