using Encore.DataContainers;

namespace Encore.DAL.Interface.FollowUp
{
    /// <summary>
    /// Data access to follow-up forms.
    /// </summary>
    public interface IFollowUpDataAccess
    {
        /// <summary>
        /// Loads a record by interaction.
        /// </summary>
        FollowUpData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads the patient's latest record.
        /// </summary>
        FollowUpData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a record.
        /// </summary>
        void Save(FollowUpData data, string userName);
    }
}
