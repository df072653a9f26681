using Encore.BL.Interface.ShortFOSQ;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.Collections.Generic;
using Encore.DI;
using Encore.DAL.Interface;
using System.Threading;
using Encore.DataContainers;

namespace Encore.BL.TherapyData
{
    public class ShortFOSQList : IShortFOSQList
    {
        private IList<IShortFOSQ> questionnaires;

        public ShortFOSQList()
        {
            questionnaires = new List<IShortFOSQ>();
        }

        /// <summary>
        /// Loads a list of Short FOSQ Questionnaire for downloaded patient.
        /// </summary>
        public override void Load(int downloadInteractionID)
        {
            // Clearing first makes a reload replace the list rather than append to it.
            questionnaires.Clear();

            IPatientDataAccess patientDataAccess = (IPatientDataAccess)DIContext.GetObject("PatientDataAccess");
            IList<ShortFOSQData> shortqData = patientDataAccess.GetShortFOSQuestionnaires(0, downloadInteractionID);

            IShortFOSQ shortfosq;
            foreach (ShortFOSQData data in shortqData)
            {
                shortfosq = new ShortFOSQ();
                shortfosq.Data = data;
                questionnaires.Add(shortfosq);
            }
        }

        /// <summary>
        /// Loads a list of Short FOSQ Questionnaire per patient
        /// </summary>
        /// <param name="patientID">Patient ID</param>
        public override void LoadByPatient(int patientID)
        {
            // Clearing first makes a reload replace the list rather than append to it.
            questionnaires.Clear();

            IPatientDataAccess patientDataAccess = (IPatientDataAccess)DIContext.GetObject("PatientDataAccess");
            IList<ShortFOSQData> shortfosqData = patientDataAccess.GetShortFOSQuestionnaires(patientID);

            IShortFOSQ shortfosq;
            foreach (ShortFOSQData data in shortfosqData)
            {
                shortfosq = new ShortFOSQ();
                shortfosq.Data = data;
                questionnaires.Add(shortfosq);
            }
        }

        /// <summary>
        /// Saves a list of Short FOSQ Questionnaire
        /// </summary>
        public override ValidationResults Save()
        {
            // Thread.CurrentPrincipal must carry an identity; its name is recorded as the saving
            // user.
            return SaveShortFOSQList(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Save a list of Short FOSQ Questionnaire
        /// </summary>
        /// <param name="userName">User Name</param>
        public override ValidationResults Save(string userName)
        {
            return SaveShortFOSQList(userName);
        }

        /// <summary>
        /// Validate a list of Short FOSQ
        /// </summary>
        public override ValidationResults Validate()
        {
            ValidationResults results = new ValidationResults();
            foreach (IShortFOSQ questionnaire in questionnaires)
            {
                results.AddAllResults(questionnaire.ValidationResults);
            }
            return results;
        }

        /// <summary>
        /// Add a Short FOSQ to the list
        /// </summary>
        public override void Add(IShortFOSQ shortfosq)
        {
            // The same instance may be added twice and is then validated and saved twice.
            questionnaires.Add(shortfosq);
        }

        /// <summary>
        /// Count of the list
        /// </summary>
        public override int Count
        {
            get
            {
                return questionnaires.Count;
            }
        }

        /// <summary>
        /// Save all the Short FOSQ in the list
        /// </summary>
        /// <param name="username">username</param>
        /// <returns>Result of an operation</returns>
        private ValidationResults SaveShortFOSQList(string username)
        {
            // Every item is validated before any is saved, so one invalid questionnaire stops the
            // whole list from saving; the combined errors of all items are returned. An empty list
            // yields empty, valid results and saves nothing.
            ValidationResults results = this.Validate();
            if (results.IsValid)
            {
                // Each item saves separately, so if one Save throws, the items before it stay
                // saved.
                foreach (IShortFOSQ data in questionnaires)
                {
                    data.Save(username);
                }
            }
            return results;
        }

        /// <summary>
        /// Return the Enumerator of the Short FOSQ list
        /// </summary>
        public override IEnumerator<IShortFOSQ> GetEnumerator()
        {
            // This enumerates the live list, so Load, LoadByPatient or Add during enumeration
            // makes the enumerator throw.
            return questionnaires.GetEnumerator();
        }
    }
}
