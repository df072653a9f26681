// Stand-in for the Microsoft Enterprise Library Validation Application Block (Microsoft.Practices.EnterpriseLibrary.Validation): validation through the DataAnnotations attributes.

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// Entry point for validating an object.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// Validates every property of the target with its DataAnnotations attributes.
        /// </summary>
        public static ValidationResults Validate(object target)
        {
            List<System.ComponentModel.DataAnnotations.ValidationResult> annotationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            // Reads only DataAnnotations attributes; Enterprise Library also applies its own
            // validator attributes.
            Validator.TryValidateObject(target, new ValidationContext(target), annotationResults, true);

            ValidationResults results = new ValidationResults();
            foreach (System.ComponentModel.DataAnnotations.ValidationResult annotationResult in annotationResults)
            {
                results.AddResult(new ValidationResult(annotationResult.ErrorMessage, target, annotationResult.MemberNames.FirstOrDefault(), null, null));
            }

            return results;
        }
    }
}
