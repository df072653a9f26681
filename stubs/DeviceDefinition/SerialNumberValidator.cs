// Stand-in for the Encore serial-number validator (Encore.BL.Validation): checks a serial number against its type's pattern in the device table.

using System.Globalization;
using System.Text.RegularExpressions;

using Encore.BL.DeviceDefinition.Parser;
using Encore.BL.Validation.Interface;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Validation
{
    /// <summary>
    /// Validates serial numbers of one serial-number type.
    /// </summary>
    public class SerialNumberValidator : ISerialNumberValidator
    {
        private readonly string serialNumberType;

        /// <summary>
        /// Creates a validator for the given serial-number type.
        /// </summary>
        public SerialNumberValidator(string serialNumberType)
        {
            this.serialNumberType = serialNumberType;
        }

        /// <summary>
        /// Gives one result when the serial number doesn't match its type's pattern, none otherwise.
        /// </summary>
        public ValidationResults Validate(string serialNumber)
        {
            ValidationResults results = new ValidationResults();
            string pattern = DeviceDefinitionUtilities.GetSerialNumberPattern(serialNumberType);
            if (serialNumber == null || pattern == null || !Regex.IsMatch(serialNumber, pattern))
            {
                string message = string.Format(CultureInfo.InvariantCulture, "The serial number '{0}' is not valid for the serial-number type '{1}'.", serialNumber, serialNumberType);
                results.AddResult(new ValidationResult(message, serialNumber, "SerialNumber", null, this));
            }

            return results;
        }
    }
}
