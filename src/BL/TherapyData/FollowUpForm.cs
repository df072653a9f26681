using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.FollowUp;
using Encore.DataContainers;
using Encore.DAL.Interface.FollowUp;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for FollowUpForm
    /// </summary>
    public class FollowUpForm : IFollowUpForm
    {
        private IFollowUpDataAccess dataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="FollowUpForm"/> class.
        /// </summary>
        public FollowUpForm()
            : base()
        {
        }

        /// <summary>
        /// Loads based on interaction.
        /// </summary>
        /// <param name="interactionID">The interaction ID.</param>
        public override void LoadByInteraction(int interactionID)
        {
            Data = dataAccess.LoadByInteractionID(interactionID);
        }

        /// <summary>
        /// Loads all based on patient.
        /// </summary>
        /// <param name="patientID">The patient ID.</param>
        public override void LoadByPatient(int patientID)
        {
            Data = dataAccess.LoadByPatientID(patientID);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save()
        {
            // Save() attributes the change to the current thread principal's name.
            return SaveFollowUp(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveFollowUp(userName);
        }

        /// <summary>
        /// Gets the score of the Questionnaire (this gets calcaulated, not from the DAL)
        /// </summary>
        /// <value>The score.</value>
        public override int Score
        {
            // Reading Score sets Data.Score to 0 and returns 0. Any score already held in Data is
            // overwritten.
            get { return CalculateScore(); }
        }

        /// <summary>
        /// Saves the FollowUp Form.
        /// </summary>
        /// <param name="username">Username of the person making the modification</param>
        /// <returns></returns>
        private ValidationResults SaveFollowUp(string username)
        {
            // Data.Score is zeroed before saving, so a follow-up form is always stored with a
            // score of 0.
            CalculateScore();
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                // Nothing is written unless validation passes. The results are returned either
                // way.
                dataAccess.Save(Data, username);
            }
            return vr;
        }

        /// <summary>
        /// Calculates the score.
        /// </summary>
        /// <returns></returns>
        private int CalculateScore()
        {
            //not calclated, but saving this just in case
            Data.Score = 0;
            return Data.Score;
        }
    }
}
