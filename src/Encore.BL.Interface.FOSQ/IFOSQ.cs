using Encore.DataContainers;
using Encore.BL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.FOSQ
{
    /// <summary>
    /// Business object of FOSQ data.
    /// </summary>
    public abstract class IFOSQ : BusinessObject<FOSQData>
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
        /// Gets the calculated activity level subscale.
        /// </summary>
        public abstract double ActivityLevel { get; }

        /// <summary>
        /// Gets the calculated vigilance subscale.
        /// </summary>
        public abstract double Vigilance { get; }

        /// <summary>
        /// Gets the calculated intimacy subscale.
        /// </summary>
        public abstract double Intimacy { get; }

        /// <summary>
        /// Gets the calculated general productivity subscale.
        /// </summary>
        public abstract double GeneralProductivity { get; }

        /// <summary>
        /// Gets the calculated social outcome subscale.
        /// </summary>
        public abstract double SocialOutcome { get; }

        /// <summary>
        /// Gets the calculated score.
        /// </summary>
        public abstract double Score { get; }
    }
}
