// Stand-in for the Microsoft Enterprise Library Validation Application Block (Microsoft.Practices.EnterpriseLibrary.Validation): one validation failure.

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// One validation failure: its message and the key (usually a member name) it concerns.
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// Creates a validation result; the target, tag and validator are not read by any caller here.
        /// </summary>
        public ValidationResult(string message, object target, string key, string tag, object validator)
        {
            Message = message;
            Key = key;
        }

        /// <summary>
        /// The message describing the failure.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The key (usually a member name) the failure concerns.
        /// </summary>
        public string Key { get; }
    }
}
