/*
 * Loads and saves a questionnaire record through the data-access field, and derives five subscale
 * averages and a total score from its answers. Each subscale method walks Data.Questions and sums
 * the answers for a fixed set of question numbers. It counts how many of those answers are above
 * zero, divides the sum by that count, and leaves the count in a field. CalculateScore reads those
 * count fields right after each call to decide which subscales enter the total. Saving recomputes
 * Data.Score before validation, so the stored score follows the current answers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.FOSQ;
using Encore.DataContainers;
using Encore.DAL.Interface.FOSQ;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for an FOSQ
    /// </summary>
    public class FOSQ : IFOSQ
    {
        private IFOSQDataAccess dataAccess;
        /// <summary>
        /// Number of positive answers found by the last run of the matching Calculate method;
        /// CalculateScore reads each one right after triggering that run to decide whether the
        /// subscale counts.
        /// </summary>
        private int numOfActivityLevel;
        private int numOfVigilance;
        private int numOfIntimacy;
        private int numOfGeneralProductivity;
        private int numOfSocialOutcome;

        /// <summary>
        /// Initializes a new instance of the <see cref="FOSQ"/> class.
        /// </summary>
        public FOSQ()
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
            return SaveFOSQ(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveFOSQ(userName);
        }

        /// <summary>
        /// Each subscale getter recomputes from the current answers on every read, so changed
        /// answers show up without a reload.
        /// </summary>
        public override double ActivityLevel
        {
            get { return CalculateActivityLevel(); }
        }

        public override double Vigilance
        {
            get { return CalculateVigilance(); }
        }

        public override double Intimacy
        {
            get { return CalculateIntimacy(); }
        }

        public override double GeneralProductivity
        {
            get { return CalculateGeneralProductivity(); }
        }

        public override double SocialOutcome
        {
            get { return CalculateSocialOutcome(); }
        }

        public override double Score
        {
            get { return CalculateScore(); }
        }

        /// <summary>
        /// Saves the FOSQ.
        /// </summary>
        /// <param name="username">Username of the person making the modification</param>
        /// <returns></returns>
        private ValidationResults SaveFOSQ(string username)
        {
            // Recalculating first writes a fresh Data.Score, so the value that is validated and
            // saved matches the current answers.
            CalculateScore();
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                dataAccess.Save(Data, username);
            }
            return vr;
        }

        /// <summary>
        /// Activity level averages questions 5, 14 to 16 and 22 to 26; for example, answers of 3, 4
        /// and 0 to questions 5, 14 and 15, with the rest of the set absent, give 7 over 2 positive
        /// answers, so 3.5.
        /// </summary>
        private double CalculateActivityLevel()
        {
            double actLevel = 0.00;
            numOfActivityLevel = 0;
            // When IsValid is false nothing is summed, so the result is 0 and the count stays 0,
            // which also keeps this subscale out of the total.
            if (IsValid)
            {
                foreach (Question q in Data.Questions)
                {
                    switch (q.QuestionNumber)
                    {
                        case 5:
                        case 14:
                        case 15:
                        case 16:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                            actLevel += q.Answer;
                            // Only answers above zero count toward the divisor, so zero answers
                            // are left out of the average instead of pulling it down.
                            if (q.Answer > 0)
                            {
                                numOfActivityLevel++;
                            }
                            break;
                    }
                }
            }
            // Guards the division; with no positive answers the sum is returned undivided.
            if (numOfActivityLevel > 0)
            {
                actLevel = actLevel / numOfActivityLevel;
            }
            // Formatting with "N" and parsing back rounds to the culture's number decimal digits,
            // typically two, so 10 / 3 becomes 3.33; both steps use the current culture.
            return Convert.ToDouble(actLevel.ToString("N"));
        }

        /// <summary>
        /// Vigilance uses questions 6, 7 and 17 to 21, with the same sum, count and divide steps.
        /// </summary>
        private double CalculateVigilance()
        {
            double vigilance = 0.00;
            numOfVigilance = 0;
            if (IsValid)
            {
                foreach (Question q in Data.Questions)
                {
                    switch (q.QuestionNumber)
                    {
                        case 6:
                        case 7:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                            vigilance += q.Answer;
                            if (q.Answer > 0)
                            {
                                numOfVigilance++;
                            }
                            break;
                    }
                }
            }
            if (numOfVigilance > 0)
            {
                vigilance = vigilance / numOfVigilance;
            }
            return Convert.ToDouble(vigilance.ToString("N"));
        }

        /// <summary>
        /// Intimacy uses questions 27 to 30.
        /// </summary>
        private double CalculateIntimacy()
        {
            double intimacy = 0.00;
            numOfIntimacy = 0;
            if (IsValid)
            {
                foreach (Question q in Data.Questions)
                {
                    switch (q.QuestionNumber)
                    {
                        case 27:
                        case 28:
                        case 29:
                        case 30:
                            intimacy += q.Answer;
                            if (q.Answer > 0)
                            {
                                numOfIntimacy++;
                            }
                            break;
                    }
                }
            }
            if (numOfIntimacy > 0)
            {
                intimacy = intimacy / numOfIntimacy;
            }
            return Convert.ToDouble(intimacy.ToString("N"));
        }

        /// <summary>
        /// General productivity uses questions 1 to 4 and 8 to 11.
        /// </summary>
        private double CalculateGeneralProductivity()
        {
            double genProd = 0.00;
            numOfGeneralProductivity = 0;
            if (IsValid)
            {
                foreach (Question q in Data.Questions)
                {
                    switch (q.QuestionNumber)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            genProd += q.Answer;
                            if (q.Answer > 0)
                            {
                                numOfGeneralProductivity++;
                            }
                            break;
                    }
                }
            }
            if (numOfGeneralProductivity > 0)
            {
                genProd = genProd / numOfGeneralProductivity;
            }
            return Convert.ToDouble(genProd.ToString("N"));
        }

        /// <summary>
        /// Social outcome uses only questions 12 and 13.
        /// </summary>
        private double CalculateSocialOutcome()
        {
            double socOut = 0.00;
            numOfSocialOutcome = 0;
            if (IsValid)
            {
                foreach (Question q in Data.Questions)
                {
                    switch (q.QuestionNumber)
                    {
                        case 12:
                        case 13:
                            socOut += q.Answer;
                            if (q.Answer > 0)
                            {
                                numOfSocialOutcome++;
                            }
                            break;
                    }
                }
            }
            if (numOfSocialOutcome > 0)
            {
                socOut = socOut / numOfSocialOutcome;
            }
            return Convert.ToDouble(socOut.ToString("N"));
        }

        /// <summary>
        /// Calculates the score.
        /// </summary>
        /// <returns></returns>
        private double CalculateScore()
        {
            double totalScore = 0.00;
            int numOfCategories = 0;
            

            // Each Calculate call refreshes its count field before the test; the property then
            // supplies the rounded average that is added.
            CalculateActivityLevel();
            if (numOfActivityLevel > 0)
            {
                totalScore = ActivityLevel;
                numOfCategories++;
            }
            CalculateVigilance();
            if (numOfVigilance > 0)
            {
                totalScore += Vigilance;
                numOfCategories++;
            }
            CalculateIntimacy();
            if (numOfIntimacy > 0)
            {
                totalScore += Intimacy;
                numOfCategories++;
            }
            CalculateGeneralProductivity();
            if (numOfGeneralProductivity > 0)
            {
                totalScore += GeneralProductivity;
                numOfCategories++;
            }
            CalculateSocialOutcome();
            if (numOfSocialOutcome > 0)
            {
                totalScore += SocialOutcome;
                numOfCategories++;
            }

            // With no subscale answered, the score is 0.
            if (numOfCategories == 0)
            {
                totalScore = 0.00;
            }
            else if (numOfCategories < 5)
            {
                // Scaling the mean of the answered subscales by five puts partial forms on the
                // same scale as a full one: averages 3, 2 and 4 from three subscales give 9 / 3 *
                // 5 = 15, while with all five answered the total is the plain sum.
                totalScore = (totalScore / numOfCategories) * 5;
            }

            // The total is rounded the same way as the subscales and written back to Data.Score,
            // which SaveFOSQ then passes to the data access.
            Data.Score = Convert.ToDouble(totalScore.ToString("N"));
            return Data.Score;
        }
    }
}
