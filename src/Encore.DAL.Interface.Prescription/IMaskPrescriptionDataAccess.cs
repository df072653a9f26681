using Encore.DataContainers.Prescription;

namespace Encore.DAL.Interface.Prescription
{
    /// <summary>
    /// Data access to mask prescriptions.
    /// </summary>
    public interface IMaskPrescriptionDataAccess
    {
        /// <summary>
        /// Loads a prescription by interaction.
        /// </summary>
        MaskPrescriptionData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads a prescription by prescription ID.
        /// </summary>
        MaskPrescriptionData LoadByPrescriptionID(int prescriptionID);

        /// <summary>
        /// Loads the patient's latest prescription.
        /// </summary>
        MaskPrescriptionData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a prescription.
        /// </summary>
        void Save(MaskPrescriptionData data, string userName);
    }
}
