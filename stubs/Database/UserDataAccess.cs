// Stand-in for the Encore SQL Server data access of users: works over Database.Identities and Database.UserProfiles.
using System.Linq;
using Encore.DAL.Interface;
using Encore.DataContainers.People;
using Encore.DataContainers.Security;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of users over the in-memory tables.
    /// </summary>
    public class UserDataAccess : IUserDataAccess
    {
        /// <summary>
        /// The identity of that user name, null if none.
        /// </summary>
        public EncoreIdentity GetIdentity(string userName)
        {
            return Database.Identities.TryGetValue(userName, out EncoreIdentity identity) ? identity : null;
        }

        /// <summary>
        /// The identity of that person, null if none.
        /// </summary>
        public EncoreIdentity GetIdentity(int personID)
        {
            return Database.Identities.Values.FirstOrDefault(identity => identity.UserId == personID);
        }

        /// <summary>
        /// The profile of that user name, null if none.
        /// </summary>
        public UserPersonProfile GetUserByName(string userName)
        {
            return Database.UserProfiles.TryGetValue(userName, out UserPersonProfile profile) ? profile : null;
        }
    }
}
