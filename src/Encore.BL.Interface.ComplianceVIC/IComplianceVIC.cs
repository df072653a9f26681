using Encore.DataContainers;
using Encore.BL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.ComplianceVIC
{
    /// <summary>
    /// Business object of ComplianceVIC data.
    /// </summary>
    public abstract class IComplianceVIC : BusinessObject<ComplianceVICData>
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
