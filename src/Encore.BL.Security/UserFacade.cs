using System.Threading;
using Encore.DataContainers.Security;

namespace Encore.BL.Security
{
    /// <summary>
    /// Gives the logged-in user.
    /// </summary>
    public static class UserFacade
    {
        /// <summary>
        /// Gets the logged-in user.
        /// </summary>
        /// <returns>The current EncorePrincipal.</returns>
        public static IEncoreUserRole GetCurrentUser()
        {
            return (EncorePrincipal)Thread.CurrentPrincipal;
        }

        /// <summary>
        /// Gets the person ID of the logged-in user.
        /// </summary>
        /// <returns>The person ID.</returns>
        public static int GetCurrentUserId()
        {
            return ((EncorePrincipal)Thread.CurrentPrincipal).EncoreIdentity.UserId;
        }
    }
}
