using Encore.DataContainers;
using Encore.BL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.ComplianceVIC90
{
    /// <summary>
    /// Business object of ComplianceVIC90 data.
    /// </summary>
    public abstract class IComplianceVIC90 : BusinessObject<ComplianceVIC90Data>
    {
        /// <summary>
        /// Loads by interaction.
        /// </summary>
        public abstract void LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads the patient's data.
        /// </summary>
        public abstract void LoadByPatient(int patientID);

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
