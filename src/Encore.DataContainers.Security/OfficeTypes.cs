namespace Encore.DataContainers.Security
{
    /// <summary>
    /// Types of office.
    /// </summary>
    public enum OfficeTypes
    {
        Standard,
        PersonalCareAccount
    }
}
