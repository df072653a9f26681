// Stand-in for the Microsoft Enterprise Library Validation Application Block (Microsoft.Practices.EnterpriseLibrary.Validation): one validation failure.

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// One validation failure: its message, the object it concerns, a key, a tag and the validator that found it.
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// Creates a validation result keeping the given values.
        /// </summary>
        public ValidationResult(string message, object target, string key, string tag, object validator)
        {
            Message = message;
            Target = target;
            Key = key;
            Tag = tag;
            Validator = validator;
        }

        /// <summary>
        /// The message describing the failure.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The object that failed validation.
        /// </summary>
        public object Target { get; }

        /// <summary>
        /// The key (usually a member name) the failure concerns.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// The tag of the failure.
        /// </summary>
        public string Tag { get; }

        /// <summary>
        /// The validator that produced the failure.
        /// </summary>
        public object Validator { get; }
    }
}
