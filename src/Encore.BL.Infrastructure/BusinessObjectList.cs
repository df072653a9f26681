using System.Collections;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Infrastructure
{
    /// <summary>
    /// Base of the lists of business objects.
    /// </summary>
    /// <typeparam name="T">The business object.</typeparam>
    public abstract class BusinessObjectList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Loads the items of a download.
        /// </summary>
        public abstract void Load(int downloadInteractionID);

        /// <summary>
        /// Loads the items of a patient.
        /// </summary>
        public abstract void LoadByPatient(int patientID);

        /// <summary>
        /// Saves the items under the logged-in user's name.
        /// </summary>
        public abstract ValidationResults Save();

        /// <summary>
        /// Saves the items under the user's name.
        /// </summary>
        public abstract ValidationResults Save(string userName);

        /// <summary>
        /// Validates the items.
        /// </summary>
        public abstract ValidationResults Validate();

        /// <summary>
        /// Adds an item.
        /// </summary>
        public abstract void Add(T item);

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Returns an enumerator over the items.
        /// </summary>
        public abstract IEnumerator<T> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
