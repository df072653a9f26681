using Encore.DataContainers;
using Encore.BL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.ESS
{
    /// <summary>
    /// Business object of ESS data.
    /// </summary>
    public abstract class IESS : BusinessObject<ESSData>
    {
        /// <summary>
        /// Loads by interaction.
        /// </summary>
        public abstract void LoadByInteraction(int interactionID);

        /// <summary>
        /// Loads the patient's latest.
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

        /// <summary>
        /// Gets the calculated score.
        /// </summary>
        public abstract int Score { get; }
    }
}
