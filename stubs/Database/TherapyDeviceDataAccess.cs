// Stand-in for the Encore SQL Server data access of therapy devices: works over Database.BiLevelTrialExpirations and Database.DeviceStatuses.
using System;
using Encore.DAL.Interface.PatientTherapyData;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of therapy device statuses over the in-memory tables.
    /// </summary>
    public class TherapyDeviceDataAccess : ITherapyDeviceDataAccess
    {
        /// <summary>
        /// The end of the patient's bi-level trial, DateTime.MinValue if none.
        /// </summary>
        public DateTime GetBiLevelTrialExpirationByPatient(int patientID)
        {
            return Database.BiLevelTrialExpirations.TryGetValue(patientID, out DateTime expiration) ? expiration : DateTime.MinValue;
        }

        /// <summary>
        /// The status of the device with that serial number, null if none.
        /// </summary>
        public DeviceStatusDataContainer GetDeviceStatusBySerialNumber(string serialNumber)
        {
            return Database.DeviceStatuses.TryGetValue(serialNumber, out DeviceStatusDataContainer status) ? status : null;
        }

        /// <summary>
        /// Stores the device status under its serial number.
        /// </summary>
        public void InsertDeviceStatus(DeviceStatusDataContainer status)
        {
            Database.DeviceStatuses[status.SerialNumber] = status;
        }
    }
}
