using Encore.DAL.Interface;
using Encore.DataContainers.Communications;
using Encore.DataContainers.People;
using Encore.DI;

namespace Encore.BL
{
    /// <summary>
    /// Business logic of patients.
    /// </summary>
    public class PatientFacade
    {
        private IPatientDataAccess dataAccess = (IPatientDataAccess)DIContext.GetObject("PatientDataAccess");

        /// <summary>
        /// Creates a patient facade.
        /// </summary>
        /// <returns>The facade.</returns>
        public static PatientFacade Factory()
        {
            return new PatientFacade();
        }

        /// <summary>
        /// Gets a patient as the user may see it.
        /// </summary>
        /// <param name="patientID">The patient ID.</param>
        /// <param name="userName">The user name.</param>
        /// <returns>The patient.</returns>
        public Patient GetPatientDetail(int patientID, string userName)
        {
            return dataAccess.GetPatientDetail(patientID, userName);
        }

        /// <summary>
        /// Adds a note to a patient.
        /// </summary>
        /// <param name="note">The note.</param>
        public void AddNote(Note note)
        {
            dataAccess.AddNote(note);
        }
    }
}
