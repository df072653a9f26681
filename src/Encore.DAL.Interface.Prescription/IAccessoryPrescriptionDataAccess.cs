using Encore.DataContainers.Prescription;

namespace Encore.DAL.Interface.Prescription
{
    /// <summary>
    /// Data access to accessory prescriptions.
    /// </summary>
    public interface IAccessoryPrescriptionDataAccess
    {
        /// <summary>
        /// Loads a prescription by interaction.
        /// </summary>
        AccessoryPrescriptionData LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads a prescription by prescription ID.
        /// </summary>
        AccessoryPrescriptionData LoadByPrescriptionID(int prescriptionID);

        /// <summary>
        /// Saves a prescription.
        /// </summary>
        void Save(AccessoryPrescriptionData data, string userName);
    }
}
