namespace Encore.DAL.Publisher
{
    /// <summary>
    /// Configuration of an event publisher.
    /// </summary>
    public class PublisherConfiguration
    {
        /// <summary>
        /// Gets or sets whether publishing is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
