using System;
using System.Collections.Generic;
using Encore.DataContainers;
using Encore.DataContainers.Communications;
using Encore.DataContainers.People;
using Encore.DataContainers.Security;

namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to patients.
    /// </summary>
    public interface IPatientDataAccess
    {
        /// <summary>
        /// Gets the patient's ESS questionnaires.
        /// </summary>
        IList<ESSData> GetESSQuestionnaires(int patientID);

        /// <summary>
        /// Gets the ESS questionnaires of a download.
        /// </summary>
        IList<ESSData> GetESSQuestionnaires(int patientID, int downloadInteractionID);

        /// <summary>
        /// Gets the patient's FOSQ questionnaires.
        /// </summary>
        IList<FOSQData> GetFOSQuestionnaires(int patientID);

        /// <summary>
        /// Gets the FOSQ questionnaires of a download.
        /// </summary>
        IList<FOSQData> GetFOSQuestionnaires(int patientID, int downloadInteractionID);

        /// <summary>
        /// Gets the patient's short FOSQ questionnaires.
        /// </summary>
        IList<ShortFOSQData> GetShortFOSQuestionnaires(int patientID);

        /// <summary>
        /// Gets the short FOSQ questionnaires of a download.
        /// </summary>
        IList<ShortFOSQData> GetShortFOSQuestionnaires(int patientID, int downloadInteractionID);

        /// <summary>
        /// Gets the patient's sleep doctor.
        /// </summary>
        Physician GetSleepDoctorByPatientId(int patientID);

        /// <summary>
        /// Gets the patient's GUID.
        /// </summary>
        Guid GetPatientGUIDByID(int patientID);

        /// <summary>
        /// Gets the ID of the patient's company.
        /// </summary>
        int GetPatientCompanyId(int patientID);

        /// <summary>
        /// Determines whether the patient is a candidate for a bilevel trial.
        /// </summary>
        bool CandidateForBiLevelTrial(int patientID);

        /// <summary>
        /// Makes the patient's bilevel trial active.
        /// </summary>
        void MakePatientBiLevelTrialActive(int patientID, int companyID);

        /// <summary>
        /// Gets the access level of a user to the patient.
        /// </summary>
        AccessLevelTypes GetUserAccessLevelByPatientID(string userName, int patientID);

        /// <summary>
        /// Gets the patient.
        /// </summary>
        Patient GetPatientDetail(int patientID, string userName);

        /// <summary>
        /// Adds a note to a patient.
        /// </summary>
        void AddNote(Note note);
    }
}
