// Stand-in for the Encore SQL Server data access of short FOSQ questionnaires: works over Database.ShortFOSQ.
using Encore.DAL.Interface.ShortFOSQ;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of short FOSQ questionnaires over the in-memory table.
    /// </summary>
    public class ShortFOSQDataAccess : InteractionDataAccess<ShortFOSQData>, IShortFOSQDataAccess
    {
        /// <summary>
        /// Works over Database.ShortFOSQ.
        /// </summary>
        public ShortFOSQDataAccess()
            : base(Database.ShortFOSQ)
        {
        }
    }
}
