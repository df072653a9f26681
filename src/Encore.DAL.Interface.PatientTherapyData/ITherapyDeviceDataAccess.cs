using System;
using Encore.DataContainers;

namespace Encore.DAL.Interface.PatientTherapyData
{
    /// <summary>
    /// Data access to therapy devices.
    /// </summary>
    public interface ITherapyDeviceDataAccess
    {
        /// <summary>
        /// Gets the expiration of the patient's bilevel trial.
        /// </summary>
        DateTime GetBiLevelTrialExpirationByPatient(int patientID);

        /// <summary>
        /// Gets the status of a device.
        /// </summary>
        DeviceStatusDataContainer GetDeviceStatusBySerialNumber(string serialNumber);

        /// <summary>
        /// Stores the status of a device.
        /// </summary>
        void InsertDeviceStatus(DeviceStatusDataContainer deviceStatus);
    }
}
