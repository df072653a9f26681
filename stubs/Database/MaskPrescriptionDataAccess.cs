// Stand-in for the Encore SQL Server data access of mask prescriptions: works over Database.MaskPrescriptions.
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers.Prescription;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of mask prescriptions over the in-memory table.
    /// </summary>
    public class MaskPrescriptionDataAccess : InteractionDataAccess<MaskPrescriptionData>, IMaskPrescriptionDataAccess
    {
        /// <summary>
        /// Works over Database.MaskPrescriptions.
        /// </summary>
        public MaskPrescriptionDataAccess()
            : base(Database.MaskPrescriptions)
        {
        }
    }
}
