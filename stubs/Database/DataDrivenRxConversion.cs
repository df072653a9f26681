// Stand-in for the Encore legacy-to-data-driven prescription conversion: works over Database.DevicePrescriptions.
using System.Linq;
using Encore.DAL.SqlServer;
using Encore.DataContainers.Prescription;

namespace Encore.BL.Entity
{
    /// <summary>
    /// Converts a patient's legacy device prescription into a data-driven one.
    /// </summary>
    public static class DataDrivenRxConversion
    {
        /// <summary>
        /// Saves a copy of the patient's latest legacy prescription as a new interaction; false when there is none.
        /// </summary>
        public static bool ConvertDataDrivenPrescriptionData(int patientID)
        {
            DeviceRxData legacy = Database.LatestByPatient(Database.DevicePrescriptions.Where(r => r.InteractionID == 0), patientID);
            if (legacy == null)
            {
                return false;
            }

            Database.Save(Database.DevicePrescriptions, DeviceRxDataAccess.Copy(legacy));
            return true;
        }
    }
}
