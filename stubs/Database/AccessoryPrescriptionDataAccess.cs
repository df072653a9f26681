// Stand-in for the Encore SQL Server data access of accessory prescriptions: works over Database.AccessoryPrescriptions.
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers.Prescription;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of accessory prescriptions over the in-memory table.
    /// </summary>
    public class AccessoryPrescriptionDataAccess : InteractionDataAccess<AccessoryPrescriptionData>, IAccessoryPrescriptionDataAccess
    {
        /// <summary>
        /// Works over Database.AccessoryPrescriptions.
        /// </summary>
        public AccessoryPrescriptionDataAccess()
            : base(Database.AccessoryPrescriptions)
        {
        }
    }
}
