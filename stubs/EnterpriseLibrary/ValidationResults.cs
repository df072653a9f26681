// Stand-in for the Microsoft Enterprise Library Validation Application Block (Microsoft.Practices.EnterpriseLibrary.Validation): a collection of validation failures.

using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// The validation failures found for an object; valid when there are none.
    /// </summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> results = new List<ValidationResult>();

        /// <summary>
        /// True when no failure has been added.
        /// </summary>
        public bool IsValid
        {
            get { return results.Count == 0; }
        }

        /// <summary>
        /// Adds one failure.
        /// </summary>
        public void AddResult(ValidationResult validationResult)
        {
            results.Add(validationResult);
        }

        /// <summary>
        /// Adds every failure of the given sequence.
        /// </summary>
        public void AddAllResults(IEnumerable<ValidationResult> sourceValidationResults)
        {
            results.AddRange(sourceValidationResults);
        }

        /// <summary>
        /// Enumerates the failures in the order they were added.
        /// </summary>
        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
