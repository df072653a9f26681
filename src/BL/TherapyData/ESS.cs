using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.ESS;
using Encore.DataContainers;
using Encore.DAL.Interface.ESS;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for an ESS
    /// </summary>
    public class ESS : IESS
    {
        private IESSDataAccess dataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="ESS"/> class.
        /// </summary>
        public ESS()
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
            // Save() records the change under the current thread principal's name. Call
            // Save(userName) when the acting user is someone else.
            return SaveESS(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveESS(userName);
        }

        /// <summary>
        /// Gets the score of the Questionnaire (this gets calcaulated, not from the DAL)
        /// </summary>
        /// <value>The score.</value>
        public override int Score
        {
            get { return CalculateScore(); }
        }

        /// <summary>
        /// Saves the ESS.
        /// </summary>
        /// <param name="username">Username of the person making the modification</param>
        /// <returns></returns>
        private ValidationResults SaveESS(string username)
        {
            // Recompute Data.Score from the current answers before validating, so the stored score
            // never lags behind answers edited since the last read.
            CalculateScore();
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                // Data is written only when validation passes. The results are returned either
                // way, so the caller can report the failures.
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
            // The score is the plain sum of all answers, e.g. answers 2, 3, 0 and 1 give 6. An
            // empty question list gives 0. Because the sum is stored in Data.Score, reading Score
            // also changes Data.
            int score = 0;
            foreach (Question q in Data.Questions)
            {
                score += q.Answer;
            }
            Data.Score = score;
            return Data.Score;
        }
    }
}
