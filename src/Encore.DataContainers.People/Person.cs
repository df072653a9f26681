using System;

namespace Encore.DataContainers.People
{
    /// <summary>
    /// A person.
    /// </summary>
    public class Person
    {
        /// <summary>
        /// Gets or sets the person ID.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the person GUID.
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Gets or sets whether the person is a registered user.
        /// </summary>
        public bool IsRegistered { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the middle name.
        /// </summary>
        public string MiddleName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets the full name in a template whose {0}, {1} and {2} are the first, middle and last name.
        /// </summary>
        /// <param name="template">The template, from LocalizationFormatUtilities.</param>
        /// <returns>The full name.</returns>
        public string GetFullName(string template)
        {
            return string.Format(template, FirstName, MiddleName, LastName).Trim();
        }
    }
}
