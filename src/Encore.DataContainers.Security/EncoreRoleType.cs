namespace Encore.DataContainers.Security
{
    /// <summary>
    /// Roles of an Encore user.
    /// </summary>
    public enum EncoreRoleType
    {
        SleepPhysician,
        Clinician
    }
}
