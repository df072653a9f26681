namespace Encore.DataContainers.People
{
    /// <summary>
    /// The profile of a user.
    /// </summary>
    public class UserPersonProfile
    {
        /// <summary>
        /// Gets or sets the person of the user.
        /// </summary>
        public Person WhoAmI { get; set; }
    }
}
