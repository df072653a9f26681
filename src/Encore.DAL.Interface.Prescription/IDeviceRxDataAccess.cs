using System;
using Encore.DataContainers.Prescription;

namespace Encore.DAL.Interface.Prescription
{
    /// <summary>
    /// Data access to device prescriptions.
    /// </summary>
    public interface IDeviceRxDataAccess
    {
        /// <summary>
        /// Loads a prescription by interaction.
        /// </summary>
        DeviceRxData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads a prescription by interaction GUID.
        /// </summary>
        DeviceRxData LoadByInteractionGuid(Guid interactionGuid);

        /// <summary>
        /// Loads a prescription by prescription ID.
        /// </summary>
        DeviceRxData LoadByPrescriptionID(int prescriptionID);

        /// <summary>
        /// Loads the patient's latest prescription.
        /// </summary>
        DeviceRxData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a prescription.
        /// </summary>
        void Save(DeviceRxData data, string userName);

        /// <summary>
        /// Records a delivery of a prescription.
        /// </summary>
        void InsertPrescriptionHistory(int prescriptionID, PrescriptionTypes prescriptionType, string userName);

        /// <summary>
        /// Updates the modem settings of a prescription.
        /// </summary>
        void UpdatedModemInfo(int modemEnabled, string encoreID, int checkSum, int interactionID);

        /// <summary>
        /// Gets the serial number, mode and mode attribute of the patient's latest prescription.
        /// </summary>
        void GetPreviousPrescriptionInfo(int patientID, int companyID, out string device, out string mode, out string modeAttribute);

        /// <summary>
        /// Gets the patient of the latest prescription with the serial number, 0 if none.
        /// </summary>
        int GetLastAssignedPatientByDeviceSerial(string serialNumber);

        /// <summary>
        /// Gets the ID of the patient's latest prescription.
        /// </summary>
        int GetLatestPrescriptionID(int patientID, int companyID);

        /// <summary>
        /// Gets the database ID of a therapy mode.
        /// </summary>
        int GetTherapyModeDBID(string mode, string modeAttribute);

        /// <summary>
        /// Updates the patient's prescription summary values.
        /// </summary>
        void UpdatePrescriptionSummaryValues(int patientID, decimal minPressure, decimal maxPressure, bool isAutoMode, int therapyMode, int lastRxID, int? therapyMode2);

        /// <summary>
        /// Gets the database ID of a device.
        /// </summary>
        int GetDeviceDBID(string device);
    }
}
