using Encore.DataContainers;

namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to patient compliance data.
    /// </summary>
    public interface IPatientTherapyDataDataAccess
    {
        /// <summary>
        /// Gets VIC compliance data by interaction.
        /// </summary>
        ComplianceVICData GetComplianceVICDataByInteraction(int interactionID);

        /// <summary>
        /// Gets the patient's VIC compliance data.
        /// </summary>
        ComplianceVICData GetComplianceVICDataByPatient(int patientID);

        /// <summary>
        /// Inserts VIC compliance data.
        /// </summary>
        void InsertComplianceVICData(ComplianceVICData data);

        /// <summary>
        /// Gets VIC90 compliance data by interaction.
        /// </summary>
        ComplianceVIC90Data GetComplianceVIC90DataByInteraction(int interactionID);

        /// <summary>
        /// Gets the patient's latest VIC90 compliance data.
        /// </summary>
        ComplianceVIC90Data GetComplianceVIC90DataLatestByPatient(int patientID);

        /// <summary>
        /// Inserts VIC90 compliance data.
        /// </summary>
        void InsertComplianceVIC90Data(ComplianceVIC90Data data);
    }
}
