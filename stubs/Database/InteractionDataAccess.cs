// Stand-in for the Encore SQL Server data access of interaction records: the loads and saves shared by the tables of one record type.
using System.Collections.Generic;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of one table of interaction records.
    /// </summary>
    public abstract class InteractionDataAccess<T> where T : InteractionData
    {
        private readonly List<T> table;

        /// <summary>
        /// Works over the given table.
        /// </summary>
        protected InteractionDataAccess(List<T> table)
        {
            this.table = table;
        }

        /// <summary>
        /// Loads the record of that interaction.
        /// </summary>
        public T LoadByInteractionID(int interactionID)
        {
            return Database.ByInteraction(table, interactionID);
        }

        /// <summary>
        /// Loads the record (prescription) with that ID.
        /// </summary>
        public T LoadByPrescriptionID(int prescriptionID)
        {
            return Database.ByID(table, prescriptionID);
        }

        /// <summary>
        /// Loads the patient's latest record.
        /// </summary>
        public T LoadByPatientID(int patientID)
        {
            return Database.LatestByPatient(table, patientID);
        }

        /// <summary>
        /// Saves the record.
        /// </summary>
        public void Save(T data, string userName)
        {
            Database.Save(table, data);
        }
    }
}
