using Encore.DAL.Interface;
using Encore.DataContainers.People;
using Encore.DI;

namespace Encore.BL
{
    /// <summary>
    /// Business logic of users.
    /// </summary>
    public class UserManagement
    {
        /// <summary>
        /// Gets the profile of a user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>The profile.</returns>
        public UserPersonProfile GetUserByName(string userName)
        {
            IUserDataAccess dataAccess = (IUserDataAccess)DIContext.GetObject("UserDataAccess");
            return dataAccess.GetUserByName(userName);
        }
    }
}
