namespace Encore.DataContainers.People
{
    /// <summary>
    /// A physician.
    /// </summary>
    public class Physician
    {
        /// <summary>
        /// Gets or sets the person.
        /// </summary>
        public Person AssociatedPerson { get; set; } = new Person();
    }
}
