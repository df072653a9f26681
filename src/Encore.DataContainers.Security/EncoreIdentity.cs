using System.Collections.Generic;
using System.Security.Principal;

namespace Encore.DataContainers.Security
{
    /// <summary>
    /// The identity of an Encore user.
    /// </summary>
    public class EncoreIdentity : IIdentity
    {
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the type of authentication.
        /// </summary>
        public string AuthenticationType
        {
            get { return "Encore"; }
        }

        /// <summary>
        /// Gets whether the user has been authenticated.
        /// </summary>
        public bool IsAuthenticated
        {
            get { return !string.IsNullOrEmpty(Name); }
        }

        /// <summary>
        /// Gets or sets the person ID of the user.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the user's company.
        /// </summary>
        public int CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the type of the user's office.
        /// </summary>
        public OfficeTypes OfficeType { get; set; }

        /// <summary>
        /// Gets or sets the country of the user's company.
        /// </summary>
        public GeopoliticalArea CompanyCountry { get; set; }

        /// <summary>
        /// Gets or sets the user's roles.
        /// </summary>
        public IList<EncoreRoleType> Roles { get; set; } = new List<EncoreRoleType>();
    }
}
