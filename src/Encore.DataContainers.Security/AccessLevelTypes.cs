namespace Encore.DataContainers.Security
{
    /// <summary>
    /// Access levels of a user to a patient.
    /// </summary>
    public enum AccessLevelTypes
    {
        None,
        Sec_Login,
        Admin,
        Full
    }
}
