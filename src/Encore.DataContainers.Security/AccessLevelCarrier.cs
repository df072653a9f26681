namespace Encore.DataContainers.Security
{
    /// <summary>
    /// Carries an object with the access level of the user to it.
    /// </summary>
    public class AccessLevelCarrier<T>
    {
        /// <summary>
        /// Gets or sets the carried object.
        /// </summary>
        public T Carried { get; set; }

        /// <summary>
        /// Gets or sets the access level.
        /// </summary>
        public AccessLevelTypes AccessLevel { get; set; }
    }
}
