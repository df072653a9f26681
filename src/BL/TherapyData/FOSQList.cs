using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.FOSQ;
using Encore.DataContainers;
using Encore.DAL.Interface;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Encore.DI;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for FOSQList's
    /// </summary>
    public class FOSQList : IFOSQList
    {
        /// <summary>
        /// Kept in load or Add order, which is the order Save writes them in.
        /// </summary>
        private IList<IFOSQ> questionnaires;

        /// <summary>
        /// Initializes a new instance of the FOSQList class.
        /// </summary>
        public FOSQList()
            : base()
        {
            questionnaires = new List<IFOSQ>();
        }

        /// <summary>
        /// Loads the specified download interaction ID.
        /// </summary>
        /// <param name="downloadInteractionID">The download interaction ID.</param>
        public override void Load(int downloadInteractionID)
        {
            // Clear first, so a reload replaces the questionnaires held instead of appending to
            // them.
            questionnaires.Clear();

            IPatientDataAccess dataAccess = (IPatientDataAccess)DIContext.GetObject("PatientDataAccess");
            // The first argument is fixed at 0 here. Only the download interaction ID varies.
            IList<FOSQData> data = dataAccess.GetFOSQuestionnaires(0, downloadInteractionID);
            IFOSQ fosq;
            foreach(FOSQData fosqdata in data)
            {
                // Each row gets a fresh FOSQ with Data assigned directly. No load call runs on it.
                fosq = new FOSQ();
                fosq.Data = fosqdata;
                questionnaires.Add(fosq);
            }
        }

        /// <summary>
        /// Loads all FOSQ's based on patient.
        /// </summary>
        /// <param name="patientID">The patient ID.</param>
        public override void LoadByPatient(int patientID)
        {
            // Clear first, so a reload replaces the questionnaires held instead of appending to
            // them.
            questionnaires.Clear();

            IPatientDataAccess dataAccess = (IPatientDataAccess)DIContext.GetObject("PatientDataAccess");
            IList<FOSQData> data = dataAccess.GetFOSQuestionnaires(patientID);
                IFOSQ fosq;
            foreach (FOSQData fosqdata in data)
            {
                fosq = new FOSQ();
                fosq.Data = fosqdata;
                questionnaires.Add(fosq);
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save()
        {
            // Save() attributes the change to the current thread principal's name.
            return SaveFOSQList(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveFOSQList(userName);
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Validate()
        {
            ValidationResults vr = new ValidationResults();
            // Results are gathered from every questionnaire rather than stopping at the first
            // failure, so all errors come back together. An empty list gives an empty result.
            foreach (IFOSQ questionnaire in questionnaires)
            {
                vr.AddAllResults(questionnaire.ValidationResults);
            }
            return vr;
        }

        /// <summary>
        /// Adds the specified Questionnaire
        /// </summary>
        /// <param name="fosq"></param>
        public override void Add(IFOSQ fosq)
        {
            questionnaires.Add(fosq);
        }

        /// <summary>
        /// Gets the number of Questionnaires in the List
        /// </summary>
        /// <value>
        /// Count of Questionnaires in the List
        /// </value>
        public override int Count
        {
            get { return questionnaires.Count; }
        }

        /// <summary>
        /// Saves the FOSQList.
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        private ValidationResults SaveFOSQList(string username)
        {
            // Validation gates the whole list. If any questionnaire fails, none is saved. Each
            // questionnaire's own Save still recomputes its score and applies its own checks.
            ValidationResults vr = Validate();
            if (vr.IsValid)
            {
                foreach (IFOSQ questionnaire in questionnaires)
                {
                    questionnaire.Save(username);
                }
            }
            return vr;
        }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        public override IEnumerator<IFOSQ> GetEnumerator()
        {
            return questionnaires.GetEnumerator();
        }
    }
}
