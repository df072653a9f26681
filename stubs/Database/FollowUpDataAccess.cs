// Stand-in for the Encore SQL Server data access of follow-up forms: works over Database.FollowUps.
using Encore.DAL.Interface.FollowUp;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of follow-up forms over the in-memory table.
    /// </summary>
    public class FollowUpDataAccess : InteractionDataAccess<FollowUpData>, IFollowUpDataAccess
    {
        /// <summary>
        /// Works over Database.FollowUps.
        /// </summary>
        public FollowUpDataAccess()
            : base(Database.FollowUps)
        {
        }
    }
}
