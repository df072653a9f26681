namespace Encore.Utilities
{
    /// <summary>
    /// Templates for formatting names.
    /// </summary>
    public static class LocalizationFormatUtilities
    {
        /// <summary>
        /// Gets the "last, first middle" template of Person.GetFullName ({0} first, {1} middle, {2} last name).
        /// </summary>
        /// <returns>The template.</returns>
        public static string GetFullNameTemplateLastFirstMiddle()
        {
            return "{2}, {0} {1}";
        }
    }
}
