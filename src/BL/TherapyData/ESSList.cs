using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.ESS;
using Encore.DataContainers;
using Encore.DAL.Interface;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Encore.DI;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for ESSList's
    /// </summary>
    public class ESSList : IESSList
    {
        /// <summary>
        /// Kept in load or Add order, which is the order Save writes them in.
        /// </summary>
        private IList<IESS> questionnaires;

        /// <summary>
        /// Initializes a new instance of the ESSList class.
        /// </summary>
        public ESSList()
            : base()
        {
            questionnaires = new List<IESS>();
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
            IList<ESSData> data = dataAccess.GetESSQuestionnaires(0, downloadInteractionID);
            IESS ess;
            foreach(ESSData essdata in data)
            {
                // Each row gets a fresh ESS with Data assigned directly. No load call runs on it.
                ess = new ESS();
                ess.Data = essdata;
                questionnaires.Add(ess);
            }
        }

        /// <summary>
        /// Loads all ESS's based on patient.
        /// </summary>
        /// <param name="patientID">The patient ID.</param>
        public override void LoadByPatient(int patientID)
        {
            // Clear first, so a reload replaces the questionnaires held instead of appending to
            // them.
            questionnaires.Clear();
            IPatientDataAccess dataAccess = (IPatientDataAccess)DIContext.GetObject("PatientDataAccess");


            IList<ESSData> data = dataAccess.GetESSQuestionnaires(patientID);
            IESS ess;
            foreach (ESSData essdata in data)
            {
                ess = new ESS();
                ess.Data = essdata;
                questionnaires.Add(ess);
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save()
        {
            // Save() attributes the change to the current thread principal's name.
            return SaveESSList(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveESSList(userName);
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
            foreach (IESS questionnaire in questionnaires)
            {
                vr.AddAllResults(questionnaire.ValidationResults);
            }
            return vr;
        }

        /// <summary>
        /// Adds the specified Questionnaire
        /// </summary>
        /// <param name="ess"></param>
        public override void Add(IESS ess)
        {
            questionnaires.Add(ess);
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
        /// Saves the ESSList.
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        private ValidationResults SaveESSList(string username)
        {
            // Validation gates the whole list. If any questionnaire fails, none is saved. Each
            // questionnaire's own Save still applies its own checks.
            ValidationResults vr = Validate();
            if (vr.IsValid)
            {
                foreach (IESS questionnaire in questionnaires)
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
        public override IEnumerator<IESS> GetEnumerator()
        {
            return questionnaires.GetEnumerator();
        }
    }
}
