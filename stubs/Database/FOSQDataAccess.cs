// Stand-in for the Encore SQL Server data access of FOSQ questionnaires: works over Database.FOSQ.
using Encore.DAL.Interface.FOSQ;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of FOSQ questionnaires over the in-memory table.
    /// </summary>
    public class FOSQDataAccess : InteractionDataAccess<FOSQData>, IFOSQDataAccess
    {
        /// <summary>
        /// Works over Database.FOSQ.
        /// </summary>
        public FOSQDataAccess()
            : base(Database.FOSQ)
        {
        }
    }
}
