using Encore.DataContainers;

namespace Encore.DAL.Interface.PhoneInCompliance
{
    /// <summary>
    /// Data access to phone-in compliance data.
    /// </summary>
    public interface IPhoneInComplianceDataAccess
    {
        /// <summary>
        /// Loads a record by interaction.
        /// </summary>
        PhoneInComplianceData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads the patient's latest record.
        /// </summary>
        PhoneInComplianceData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a record.
        /// </summary>
        void Save(PhoneInComplianceData data, string userName);
    }
}
