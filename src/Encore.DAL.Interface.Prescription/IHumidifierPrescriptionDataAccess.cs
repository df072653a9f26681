using Encore.DataContainers.Prescription;

namespace Encore.DAL.Interface.Prescription
{
    /// <summary>
    /// Data access to humidifier prescriptions.
    /// </summary>
    public interface IHumidifierPrescriptionDataAccess
    {
        /// <summary>
        /// Loads a prescription by interaction.
        /// </summary>
        HumidifierPrescriptionData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads a prescription by prescription ID.
        /// </summary>
        HumidifierPrescriptionData LoadByPrescriptionID(int prescriptionID);

        /// <summary>
        /// Loads the patient's latest prescription.
        /// </summary>
        HumidifierPrescriptionData LoadByPatientID(int patientID);

        /// <summary>
        /// Saves a prescription.
        /// </summary>
        void Save(HumidifierPrescriptionData data, string userName);
    }
}
