// Stand-in for the Encore SQL Server data access of patients: works over Database.Patients, the questionnaire tables and the patients' side tables.
using System;
using System.Collections.Generic;
using Encore.DAL.Interface;
using Encore.DataContainers;
using Encore.DataContainers.Communications;
using Encore.DataContainers.People;
using Encore.DataContainers.Security;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of patients over the in-memory tables.
    /// </summary>
    public class PatientDataAccess : IPatientDataAccess
    {
        /// <summary>
        /// All of the patient's ESS questionnaires.
        /// </summary>
        public IList<ESSData> GetESSQuestionnaires(int patientID)
        {
            return Database.Questionnaires(Database.ESS, patientID);
        }

        /// <summary>
        /// The ESS questionnaires of that download (patient 0 means any patient).
        /// </summary>
        public IList<ESSData> GetESSQuestionnaires(int patientID, int downloadInteractionID)
        {
            return Database.Questionnaires(Database.ESS, patientID, downloadInteractionID);
        }

        /// <summary>
        /// All of the patient's FOSQ questionnaires.
        /// </summary>
        public IList<FOSQData> GetFOSQuestionnaires(int patientID)
        {
            return Database.Questionnaires(Database.FOSQ, patientID);
        }

        /// <summary>
        /// The FOSQ questionnaires of that download (patient 0 means any patient).
        /// </summary>
        public IList<FOSQData> GetFOSQuestionnaires(int patientID, int downloadInteractionID)
        {
            return Database.Questionnaires(Database.FOSQ, patientID, downloadInteractionID);
        }

        /// <summary>
        /// All of the patient's short FOSQ questionnaires.
        /// </summary>
        public IList<ShortFOSQData> GetShortFOSQuestionnaires(int patientID)
        {
            return Database.Questionnaires(Database.ShortFOSQ, patientID);
        }

        /// <summary>
        /// The short FOSQ questionnaires of that download (patient 0 means any patient).
        /// </summary>
        public IList<ShortFOSQData> GetShortFOSQuestionnaires(int patientID, int downloadInteractionID)
        {
            return Database.Questionnaires(Database.ShortFOSQ, patientID, downloadInteractionID);
        }

        /// <summary>
        /// The patient's sleep doctor, null if none.
        /// </summary>
        public Physician GetSleepDoctorByPatientId(int patientID)
        {
            return Database.Patients.TryGetValue(patientID, out Patient patient) ? patient.SleepDoc : null;
        }

        /// <summary>
        /// The patient's GUID, empty for an unknown patient.
        /// </summary>
        public Guid GetPatientGUIDByID(int patientID)
        {
            return Database.Patients.TryGetValue(patientID, out Patient patient) ? patient.AssociatedPerson.GUID : Guid.Empty;
        }

        /// <summary>
        /// The patient's company, 0 if unknown.
        /// </summary>
        public int GetPatientCompanyId(int patientID)
        {
            return Database.PatientCompanies.TryGetValue(patientID, out int companyID) ? companyID : 0;
        }

        /// <summary>
        /// Whether the patient is a candidate for a bi-level trial.
        /// </summary>
        public bool CandidateForBiLevelTrial(int patientID)
        {
            return Database.BiLevelTrialCandidates.Contains(patientID);
        }

        /// <summary>
        /// Makes the patient's bi-level trial active.
        /// </summary>
        public void MakePatientBiLevelTrialActive(int patientID, int companyID)
        {
            Database.BiLevelTrialCandidates.Remove(patientID);
            Database.ActiveBiLevelTrials.Add((patientID, companyID));
        }

        /// <summary>
        /// The user's access level to the patient, None if none.
        /// </summary>
        public AccessLevelTypes GetUserAccessLevelByPatientID(string userName, int patientID)
        {
            return Database.AccessLevels.TryGetValue((userName, patientID), out AccessLevelTypes accessLevel) ? accessLevel : AccessLevelTypes.None;
        }

        /// <summary>
        /// The patient, null if unknown.
        /// </summary>
        public Patient GetPatientDetail(int patientID, string userName)
        {
            return Database.Patients.TryGetValue(patientID, out Patient patient) ? patient : null;
        }

        /// <summary>
        /// Adds a note.
        /// </summary>
        public void AddNote(Note note)
        {
            Database.Notes.Add(note);
        }
    }
}
