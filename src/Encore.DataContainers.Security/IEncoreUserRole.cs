namespace Encore.DataContainers.Security
{
    /// <summary>
    /// A user whose roles can be asked.
    /// </summary>
    public interface IEncoreUserRole
    {
        /// <summary>
        /// Determines whether the user has the role.
        /// </summary>
        bool IsInRole(EncoreRoleType role);
    }
}
