using Encore.DataContainers;

namespace Encore.DAL.Interface.ShortFOSQ
{
    /// <summary>
    /// Data access to short FOSQ questionnaires.
    /// </summary>
    public interface IShortFOSQDataAccess
    {
        /// <summary>
        /// Loads a record by interaction.
        /// </summary>
        ShortFOSQData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads the patient's latest record.
        /// </summary>
        ShortFOSQData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a record.
        /// </summary>
        void Save(ShortFOSQData data, string userName);
    }
}
