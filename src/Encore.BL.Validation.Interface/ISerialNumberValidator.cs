using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Validation.Interface
{
    /// <summary>
    /// Validates serial numbers of one serial-number type.
    /// </summary>
    public interface ISerialNumberValidator
    {
        /// <summary>
        /// Validates a serial number.
        /// </summary>
        ValidationResults Validate(string serialNumber);
    }
}
