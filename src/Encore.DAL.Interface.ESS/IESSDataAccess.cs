using Encore.DataContainers;

namespace Encore.DAL.Interface.ESS
{
    /// <summary>
    /// Data access to ESS questionnaires.
    /// </summary>
    public interface IESSDataAccess
    {
        /// <summary>
        /// Loads a record by interaction.
        /// </summary>
        ESSData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads the patient's latest record.
        /// </summary>
        ESSData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a record.
        /// </summary>
        void Save(ESSData data, string userName);
    }
}
