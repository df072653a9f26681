// Stand-in for the Encore SQL Server data access of patient therapy data: works over Database.ComplianceVIC and Database.ComplianceVIC90.
using Encore.DAL.Interface;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of compliance VIC records over the in-memory tables.
    /// </summary>
    public class PatientTherapyDataDataAccess : IPatientTherapyDataDataAccess
    {
        /// <summary>
        /// Gets the compliance VIC record of that interaction.
        /// </summary>
        public ComplianceVICData GetComplianceVICDataByInteraction(int interactionID)
        {
            return Database.ByInteraction(Database.ComplianceVIC, interactionID);
        }

        /// <summary>
        /// Gets the patient's latest compliance VIC record.
        /// </summary>
        public ComplianceVICData GetComplianceVICDataByPatient(int patientID)
        {
            return Database.LatestByPatient(Database.ComplianceVIC, patientID);
        }

        /// <summary>
        /// Saves a compliance VIC record.
        /// </summary>
        public void InsertComplianceVICData(ComplianceVICData data)
        {
            Database.Save(Database.ComplianceVIC, data);
        }

        /// <summary>
        /// Gets the compliance VIC 90 record of that interaction.
        /// </summary>
        public ComplianceVIC90Data GetComplianceVIC90DataByInteraction(int interactionID)
        {
            return Database.ByInteraction(Database.ComplianceVIC90, interactionID);
        }

        /// <summary>
        /// Gets the patient's latest compliance VIC 90 record.
        /// </summary>
        public ComplianceVIC90Data GetComplianceVIC90DataLatestByPatient(int patientID)
        {
            return Database.LatestByPatient(Database.ComplianceVIC90, patientID);
        }

        /// <summary>
        /// Saves a compliance VIC 90 record.
        /// </summary>
        public void InsertComplianceVIC90Data(ComplianceVIC90Data data)
        {
            Database.Save(Database.ComplianceVIC90, data);
        }
    }
}
