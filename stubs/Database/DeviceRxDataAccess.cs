// Stand-in for the Encore SQL Server data access of device prescriptions: works over Database.DevicePrescriptions and its side tables.
using System;
using System.Linq;
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers.Prescription;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of device prescriptions over the in-memory tables.
    /// </summary>
    public class DeviceRxDataAccess : IDeviceRxDataAccess
    {
        /// <summary>
        /// Loads the prescription of that interaction.
        /// </summary>
        public DeviceRxData LoadByInteractionID(int interactionID)
        {
            return Copy(Database.ByInteraction(Database.DevicePrescriptions, interactionID));
        }

        /// <summary>
        /// Loads the prescription with that interaction GUID.
        /// </summary>
        public DeviceRxData LoadByInteractionGuid(Guid interactionGuid)
        {
            return Copy(Database.DevicePrescriptions.FirstOrDefault(r => r.InteractionGUID == interactionGuid));
        }

        /// <summary>
        /// Loads the prescription with that ID.
        /// </summary>
        public DeviceRxData LoadByPrescriptionID(int prescriptionID)
        {
            return Copy(Database.ByID(Database.DevicePrescriptions, prescriptionID));
        }

        /// <summary>
        /// Loads the patient's latest prescription, an empty one (InteractionID 0) when the patient has none.
        /// </summary>
        public DeviceRxData LoadByPatientID(int patientID)
        {
            return Copy(Database.LatestByPatient(Database.DevicePrescriptions, patientID)) ?? new DeviceRxData();
        }

        /// <summary>
        /// Saves a copy of the prescription; one with an empty GUID is added as a new prescription.
        /// </summary>
        public void Save(DeviceRxData data, string userName)
        {
            Database.Save(Database.DevicePrescriptions, data, r => r.InteractionGUID == Guid.Empty);
            Database.DevicePrescriptions[Database.DevicePrescriptions.IndexOf(data)] = Copy(data);
        }

        /// <summary>
        /// A copy of the prescription with its own equipment and settings, so that a stored row changes only when it is saved.
        /// </summary>
        internal static DeviceRxData Copy(DeviceRxData data)
        {
            return data?.Clone();
        }

        /// <summary>
        /// Records a delivery of the prescription.
        /// </summary>
        public void InsertPrescriptionHistory(int prescriptionID, PrescriptionTypes prescriptionType, string userName)
        {
            Database.PrescriptionHistory.Add((prescriptionID, prescriptionType, userName));
        }

        /// <summary>
        /// Records a change of the modem information.
        /// </summary>
        public void UpdatedModemInfo(int modemEnabled, string encoreID, int checkSum, int interactionID)
        {
            Database.ModemInfoUpdates.Add((modemEnabled, encoreID, checkSum, interactionID));
        }

        /// <summary>
        /// Gives the serial number, mode and mode attribute of the patient's latest prescription (nulls when none).
        /// </summary>
        public void GetPreviousPrescriptionInfo(int patientID, int companyID, out string device, out string mode, out string modeAttribute)
        {
            DeviceRxData latest = Database.LatestByPatient(Database.DevicePrescriptions, patientID);
            device = latest?.Equipment.SerialNumber;
            mode = latest == null ? null : Convert.ToString(latest.DeviceRxSettings[0]["Mode"].CurrentValue);
            modeAttribute = latest == null ? null : Convert.ToString(latest.DeviceRxSettings[0]["ModeAttribute"].CurrentValue);
        }

        /// <summary>
        /// The patient of the latest prescription with that serial number, 0 if none.
        /// </summary>
        public int GetLastAssignedPatientByDeviceSerial(string serialNumber)
        {
            DeviceRxData latest = Database.Latest(Database.DevicePrescriptions.Where(r => string.Equals(r.Equipment.SerialNumber, serialNumber, StringComparison.OrdinalIgnoreCase)));
            return latest == null ? 0 : latest.PatientID;
        }

        /// <summary>
        /// The ID of the patient's latest prescription, 0 if none.
        /// </summary>
        public int GetLatestPrescriptionID(int patientID, int companyID)
        {
            DeviceRxData latest = Database.LatestByPatient(Database.DevicePrescriptions, patientID);
            return latest == null ? 0 : latest.ID;
        }

        /// <summary>
        /// The database id of the therapy mode, 0 if unknown.
        /// </summary>
        public int GetTherapyModeDBID(string mode, string modeAttribute)
        {
            return Database.TherapyModes.TryGetValue((mode, modeAttribute), out int id) ? id : 0;
        }

        /// <summary>
        /// Stores the patient's prescription summary.
        /// </summary>
        public void UpdatePrescriptionSummaryValues(int patientID, decimal minPressure, decimal maxPressure, bool isAutoMode, int therapyMode, int lastRxID, int? therapyMode2)
        {
            Database.PrescriptionSummaries[patientID] = (minPressure, maxPressure, isAutoMode, therapyMode, lastRxID, therapyMode2);
        }

        /// <summary>
        /// The database id of the device, 0 if unknown.
        /// </summary>
        public int GetDeviceDBID(string device)
        {
            return Database.Devices.TryGetValue(device, out int id) ? id : 0;
        }
    }
}
