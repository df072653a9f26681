namespace Encore.DataContainers.People
{
    /// <summary>
    /// A patient.
    /// </summary>
    public class Patient
    {
        /// <summary>
        /// Gets or sets the person.
        /// </summary>
        public Person AssociatedPerson { get; set; } = new Person();

        /// <summary>
        /// Gets or sets the sleep doctor.
        /// </summary>
        public Physician SleepDoc { get; set; }
    }
}
