using System;
using System.Security.Principal;

namespace Encore.DataContainers.Security
{
    /// <summary>
    /// The logged-in Encore user.
    /// </summary>
    public class EncorePrincipal : IPrincipal, IEncoreUserRole
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EncorePrincipal"/> class.
        /// </summary>
        /// <param name="identity">The identity of the user.</param>
        public EncorePrincipal(EncoreIdentity identity)
        {
            EncoreIdentity = identity;
        }

        /// <summary>
        /// Gets the identity of the user.
        /// </summary>
        public EncoreIdentity EncoreIdentity { get; private set; }

        /// <summary>
        /// Gets the identity of the user.
        /// </summary>
        public IIdentity Identity
        {
            get { return EncoreIdentity; }
        }

        /// <summary>
        /// Determines whether the user has the role of that name.
        /// </summary>
        /// <param name="role">The name of an EncoreRoleType.</param>
        /// <returns>True if the user has the role.</returns>
        public bool IsInRole(string role)
        {
            EncoreRoleType roleType;
            return Enum.TryParse(role, out roleType) && IsInRole(roleType);
        }

        /// <summary>
        /// Determines whether the user has the role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>True if the user has the role.</returns>
        public bool IsInRole(EncoreRoleType role)
        {
            return EncoreIdentity.Roles.Contains(role);
        }
    }
}
