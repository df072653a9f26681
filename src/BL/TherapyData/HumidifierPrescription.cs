using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.Prescription;
using Encore.DataContainers;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers.Security;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Encore.DAL.Interface;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for an HumidifierPrescription
    /// </summary>
    public class HumidifierPrescription : IHumidifierPrescription
    {
        private IHumidifierPrescriptionDataAccess dataAccess;
        private IPatientDataAccess _patientDataAccess;

        /// <summary>
        /// Initializes a new instance of the HumidifierPrescription class.
        /// </summary>
        public HumidifierPrescription()
            : base()
        {
        }

        /// <summary>
        /// Loads an Humidifier prescription by its interaction ID
        /// </summary>
        /// <param name="interactionID">The interaction ID.</param>
        public override void LoadByInteractionID(int interactionID)
        {
            Data = dataAccess.LoadByInteractionID(interactionID);
        }


        /// <summary>
        /// Loads an Humidifier prescription by its prescription ID
        /// </summary>
        /// <param name="prescriptionID">The Humidifier prescription id</param>
        public override void LoadByPrescriptionID(int prescriptionID)
        {
            Data = dataAccess.LoadByPrescriptionID(prescriptionID);
        }

        /// <summary>
        /// Loads the specified patient ID.
        /// </summary>
        /// <param name="patientID">The patient ID.</param>
        public override void LoadByPatientID(int patientID)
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
            return SaveHumidifierPrescription(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string username)
        {
            return SaveHumidifierPrescription(username);
        }

        /// <summary>
        /// Saves the HumidifierPrescription.
        /// </summary>
        /// <param name="username">Username of the person making the modification.</param>
        private ValidationResults SaveHumidifierPrescription(string username)
        {
            //patient may have new sleep dr
            //set it here in case the UI forgot to
            if (Data.PrescribedByPersonID <= 0)
            {
                // The prescriber is filled in only when none is set (an ID of 0 or below), so an
                // ID set by the caller is kept. If the patient has no sleep doctor on record,
                // validation runs with the ID still unset.
                Physician sleepDoctor = _patientDataAccess.GetSleepDoctorByPatientId(Data.PatientID);

                if (sleepDoctor != null)
                {
                    // The ID and GUID are taken from the same person, so the pair stays
                    // consistent.
                    Data.PrescribedByPersonID = sleepDoctor.AssociatedPerson.Id;
                    Data.PrescribedByPersonGuid = sleepDoctor.AssociatedPerson.GUID;
                }
            }


            // The prescriber is looked up before validation, so any rule on it sees the looked-up
            // value.
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                dataAccess.Save(Data, username);
            }
            return vr;
        }
    }
}
