using Encore.DataContainers.People;
using Encore.DataContainers.Security;

namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to users.
    /// </summary>
    public interface IUserDataAccess
    {
        /// <summary>
        /// Gets the identity of a user by name.
        /// </summary>
        EncoreIdentity GetIdentity(string userName);

        /// <summary>
        /// Gets the identity of a user by person ID.
        /// </summary>
        EncoreIdentity GetIdentity(int personID);

        /// <summary>
        /// Gets the profile of a user.
        /// </summary>
        UserPersonProfile GetUserByName(string userName);
    }
}
