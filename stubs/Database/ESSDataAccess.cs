// Stand-in for the Encore SQL Server data access of ESS questionnaires: works over Database.ESS.
using Encore.DAL.Interface.ESS;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of ESS questionnaires over the in-memory table.
    /// </summary>
    public class ESSDataAccess : InteractionDataAccess<ESSData>, IESSDataAccess
    {
        /// <summary>
        /// Works over Database.ESS.
        /// </summary>
        public ESSDataAccess()
            : base(Database.ESS)
        {
        }
    }
}
