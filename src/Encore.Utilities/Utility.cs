using System.Globalization;

namespace Encore.Utilities
{
    /// <summary>
    /// General helpers.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Determines whether the text is a number.
        /// </summary>
        /// <param name="value">The text.</param>
        /// <returns>True if the text is a number.</returns>
        public static bool IsNumeric(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number);
        }
    }
}
