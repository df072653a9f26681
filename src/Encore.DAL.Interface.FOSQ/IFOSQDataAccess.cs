using Encore.DataContainers;

namespace Encore.DAL.Interface.FOSQ
{
    /// <summary>
    /// Data access to FOSQ questionnaires.
    /// </summary>
    public interface IFOSQDataAccess
    {
        /// <summary>
        /// Loads a record by interaction.
        /// </summary>
        FOSQData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads the patient's latest record.
        /// </summary>
        FOSQData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a record.
        /// </summary>
        void Save(FOSQData data, string userName);
    }
}
