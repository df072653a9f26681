/*
 * Scores a questionnaire held in the inherited Data container, and loads and saves that container
 * through an IShortFOSQDataAccess object. Answers in Data.Questions are grouped by question number
 * into five domains. Each domain is the sum of its answers divided by the number of positive
 * answers, then rounded by a format-and-parse round trip. CalculateScore combines the domains that
 * had at least one positive answer into a total scaled to five domains and writes it to
 * Data.Score, so reading the Score property changes Data. Saving recalculates the score first,
 * then checks the inherited ValidationResults, and passes Data to the data-access layer only when
 * they are valid.
 */
using System;
using System.Threading;
using Encore.BL.Interface.ShortFOSQ;
using Encore.DAL.Interface;
using Encore.DAL.Interface.ShortFOSQ;
using Encore.DataContainers;
using Encore.DI;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    public class ShortFOSQ : IShortFOSQ
    {
        /// <summary>
        /// Used by the two load methods to fetch Data, and by SaveShortFOSQ to store it under the
        /// saving user's name.
        /// </summary>
        private IShortFOSQDataAccess dataAccess;
        /// <summary>
        /// Each counter holds the number of positive answers found by the latest run of its
        /// domain's Calculate method; CalculateScore reads them right after each run to decide
        /// whether that domain joins the total.
        /// </summary>
        private int numOfActivityLevel = 0;
        private int numOfVigilance = 0;
        private int numOfIntimacy = 0;
        private int numOfGeneralProductivity = 0;
        private int numOfSocialOutcome = 0;
        /// <summary>
        /// Constructs ShortFOSQ Business Logic class.
        /// </summary>
        public ShortFOSQ()
        {
        }

        /// <summary>
        /// Loads the ShortFOSQ object by Interaction
        /// </summary>
        public override void LoadByInteraction(int interactionID)
        {
            // Replaces the whole Data container, so the answers and score held before are dropped.
            Data = dataAccess.LoadByInteractionID(interactionID);
        }

        /// <summary>
        /// Loads the ShortFOSQ object by Patient
        /// </summary>
        public override void LoadByPatient(int patientID)
        {
            Data = dataAccess.LoadByPatientID(patientID);
        }

        /// <summary>
        /// Saves a Short FOSQ record.
        /// </summary>
        /// <returns>Result of an operation.</returns>
        public override ValidationResults Save()
        {
            // The user recorded with the save is the name of the principal on the current thread.
            return SaveShortFOSQ(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves a Short FOSQ record.
        /// </summary>
        /// <returns>Result of an operation.</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveShortFOSQ(userName);
        }

        /// <summary>
        /// Returns the Activity Level.
        /// </summary>
        public override double ActivityLevel
        {
            get
            {
                // Recomputed from Data on every read and never cached, so it reflects the current
                // answers.
                return CalculateActivityLevel();
            }
        }

        /// <summary>
        /// Returns the Vigilance.
        /// </summary>
        public override double Vigilance
        {
            get
            {
                return CalculateVigilance();
            }
        }

        /// <summary>
        /// Returns the Intimacy.
        /// </summary>
        public override double Intimacy
        {
            get
            {
                return CalculateIntimacy();
            }
        }

        /// <summary>
        /// Returns the GeneralProductivity.
        /// </summary>
        public override double GeneralProductivity
        {
            get
            {
                return CalculateGeneralProductivity();
            }
        }

        /// <summary>
        /// Returns the SocialOutcome.
        /// </summary>
        public override double SocialOutcome
        {
            get
            {
                return CalculateSocialOutcome();
            }
        }

        /// <summary>
        /// Returns the Score.
        /// </summary>
        public override double Score
        {
            get
            {
                return CalculateScore();
            }
        }

        /// <summary>
        /// Gets the InteractionType.
        /// </summary>
        public InteractionTypes InteractionType
        {
            get
            {
                // Fixed value; every instance reports the same interaction type.
                return InteractionTypes.FOSQ;
            }
        }

        /// <summary>
        /// save shortfosq
        /// </summary>
        private ValidationResults SaveShortFOSQ(string username)
        {
            // Run before validation so Data.Score is current both for the validation rules and for
            // the stored record; the return value is not needed because the method also writes
            // Data.Score.
            CalculateScore();
            ValidationResults results = ValidationResults;
            // Invalid records are not written, but the results are still returned so the caller
            // can see why.
            if (results.IsValid)
            {
                dataAccess.Save(Data, username);
            }
            return results;
        }

        /// <summary>
        /// calculate activatelevel -> question 6,8,9
        /// </summary>
        private double CalculateActivityLevel()
        {
            double score = 0;
            // Reset so that repeated calls do not add to the previous count.
            numOfActivityLevel = 0;
            // When the questionnaire is invalid the loop is skipped, and the method returns 0 with
            // a count of 0, which keeps this domain out of the total.
            if (IsValid)
            {
                foreach (Question question in Data.Questions)
                {
                    switch (question.QuestionNumber)
                    {
                        case 6:
                        case 8:
                        case 9:
                            // Every answer to questions 6, 8 and 9 is added to the sum, but only
                            // answers above 0 count toward the divisor; answers 3, 0 and 4 give 7
                            // / 2 = 3.5.
                            score += question.Answer;
                            if (question.Answer > 0)
                            {
                                numOfActivityLevel++;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Avoids dividing by zero when no answer in the domain was positive; the raw sum is
            // then returned.
            if (numOfActivityLevel > 0)
            {
                score = score / numOfActivityLevel;
            }
            // Formatting with "N" and parsing the text back rounds to the current culture's number
            // of decimal digits, usually two, so 10 / 3 becomes "3.33" and then 3.33.
            return Convert.ToDouble(score.ToString("N"));
        }

        /// <summary>
        /// calculate vignlance -> question 3,4,7
        /// </summary>
        private double CalculateVigilance()
        {
            double score = 0;
            numOfVigilance = 0;
            if (IsValid)
            {
                foreach (Question question in Data.Questions)
                {
                    switch (question.QuestionNumber)
                    {
                        case 3:
                        case 4:
                        case 7:
                            // Same rule as the activity domain, over questions 3, 4 and 7; answers
                            // 2, 2 and 5 give 9 / 3 = 3.
                            score += question.Answer;
                            if (question.Answer > 0)
                            {
                                numOfVigilance++;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            if (numOfVigilance > 0)
            {
                score = score / numOfVigilance;
            }
            return Convert.ToDouble(score.ToString("N"));
        }

        /// <summary>
        /// calculate intimacy -> question 10
        /// </summary>
        private double CalculateIntimacy()
        {
            double score = 0;
            numOfIntimacy = 0;
            if (IsValid)
            {
                foreach (Question question in Data.Questions)
                {
                    switch (question.QuestionNumber)
                    {
                        case 10:
                            // When question 10 appears once, the domain value equals its answer,
                            // since a positive answer is divided by a count of 1.
                            score += question.Answer;
                            if (question.Answer > 0)
                            {
                                numOfIntimacy++;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            if (numOfIntimacy > 0)
            {
                score = score / numOfIntimacy;
            }
            return Convert.ToDouble(score.ToString("N"));
        }

        /// <summary>
        /// calculate GeneralProductivity -> queston 1,2
        /// </summary>
        private double CalculateGeneralProductivity()
        {
            double score = 0;
            numOfGeneralProductivity = 0;
            if (IsValid)
            {
                foreach (Question question in Data.Questions)
                {
                    switch (question.QuestionNumber)
                    {
                        case 1:
                        case 2:
                            // Questions 1 and 2 form this domain; answers 2 and 3 give 5 / 2 =
                            // 2.5.
                            score += question.Answer;
                            if (question.Answer > 0)
                            {
                                numOfGeneralProductivity++;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            if (numOfGeneralProductivity > 0)
            {
                score = score / numOfGeneralProductivity;
            }
            return Convert.ToDouble(score.ToString("N"));
        }

        /// <summary>
        /// calculate social outcome score -> queston 5
        /// </summary>
        private double CalculateSocialOutcome()
        {
            double score = 0;
            numOfSocialOutcome = 0;
            if (IsValid)
            {
                foreach (Question question in Data.Questions)
                {
                    switch (question.QuestionNumber)
                    {
                        case 5:
                            // Single-question domain, so a single question 5 yields its own
                            // answer.
                            score += question.Answer;
                            if (question.Answer > 0)
                            {
                                numOfSocialOutcome++;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            if (numOfSocialOutcome > 0)
            {
                score = score / numOfSocialOutcome;
            }
            return Convert.ToDouble(score.ToString("N"));
        }

        /// <summary>
        /// calculate the total score
        /// </summary>
        /// <returns>total score</returns>
        private double CalculateScore()
        {
            double score = 0;
            int numOfCategories = 0;

            // This call only refreshes the counter tested below; the property read that follows
            // recomputes the same value.
            CalculateActivityLevel();
            if (numOfActivityLevel > 0)
            {
                // Plain assignment because this is the first domain added to the running sum.
                score = ActivityLevel;
                numOfCategories++;
            }

            CalculateVigilance();
            if (numOfVigilance > 0)
            {
                score += Vigilance;
                numOfCategories++;
            }

            CalculateIntimacy();
            if (numOfIntimacy > 0)
            {
                score += Intimacy;
                numOfCategories++;

            }

            CalculateGeneralProductivity();
            if (numOfGeneralProductivity > 0)
            {
                score += GeneralProductivity;
                numOfCategories++;
            }

            CalculateSocialOutcome();
            if (numOfSocialOutcome > 0)
            {
                score += SocialOutcome;
                numOfCategories++;
            }

            // No domain had a positive answer, so the total is 0.
            if (numOfCategories == 0)
            {
                score = 0;
            }
            else if (numOfCategories < 5)
            {
                // Missing domains take the mean of the present ones. Domains 3.5, 2.0 and 4.0 give
                // 9.5 / 3 * 5 ≈ 15.83 after rounding. When all five domains are present, the plain
                // sum is kept.
                score = score / numOfCategories * 5;
            }
            // Writes the rounded total into Data, so any read of Score or any save updates the
            // record; Data must be non-null here even when the questionnaire is invalid.
            Data.Score = Convert.ToDouble(score.ToString("N"));
            return Data.Score;
        }
      }
}
