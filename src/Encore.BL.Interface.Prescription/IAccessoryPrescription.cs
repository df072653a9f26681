using Encore.DataContainers.Prescription;
using Encore.BL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.Prescription
{
    /// <summary>
    /// Business object of a accessory prescription.
    /// </summary>
    public abstract class IAccessoryPrescription : BusinessObject<AccessoryPrescriptionData>
    {
        /// <summary>
        /// Loads a prescription by interaction.
        /// </summary>
        public abstract void LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads a prescription by prescription ID.
        /// </summary>
        public abstract void LoadByPrescriptionID(int prescriptionID);

        /// <summary>
        /// Saves this instance under the logged-in user's name.
        /// </summary>
        public abstract ValidationResults Save();

        /// <summary>
        /// Saves this instance under the user's name.
        /// </summary>
        public abstract ValidationResults Save(string userName);
    }
}
