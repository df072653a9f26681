// Stand-in for the Encore SQL Server data access of humidifier prescriptions: works over Database.HumidifierPrescriptions.
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers.Prescription;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of humidifier prescriptions over the in-memory table.
    /// </summary>
    public class HumidifierPrescriptionDataAccess : InteractionDataAccess<HumidifierPrescriptionData>, IHumidifierPrescriptionDataAccess
    {
        /// <summary>
        /// Works over Database.HumidifierPrescriptions.
        /// </summary>
        public HumidifierPrescriptionDataAccess()
            : base(Database.HumidifierPrescriptions)
        {
        }
    }
}
