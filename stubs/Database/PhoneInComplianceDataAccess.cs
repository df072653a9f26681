// Stand-in for the Encore SQL Server data access of phone-in compliance data: works over Database.PhoneInCompliance.
using Encore.DAL.Interface.PhoneInCompliance;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of phone-in compliance data over the in-memory table.
    /// </summary>
    public class PhoneInComplianceDataAccess : InteractionDataAccess<PhoneInComplianceData>, IPhoneInComplianceDataAccess
    {
        /// <summary>
        /// Works over Database.PhoneInCompliance.
        /// </summary>
        public PhoneInComplianceDataAccess()
            : base(Database.PhoneInCompliance)
        {
        }
    }
}
