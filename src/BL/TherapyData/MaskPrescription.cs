using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.Prescription;
using Encore.DataContainers;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DataContainers.Security;
using Encore.DAL.Interface.Prescription;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Encore.DAL.Interface;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for a MaskPrescription
    /// </summary>
    public class MaskPrescription : IMaskPrescription
    {
        private IMaskPrescriptionDataAccess dataAccess;
        private IPatientDataAccess _patientDataAccess;
        private IUserDataAccess _userDataAccess;

        /// <summary>
        /// Initializes a new instance of the MaskPrescription class.
        /// </summary>
        public MaskPrescription()
            : base()
        {
        }

        /// <summary>
        /// Loads an mask prescription by its interaction ID
        /// </summary>
        /// <param name="interactionID">The interaction ID.</param>
        public override void LoadByInteractionID(int interactionID)
        {
            Data = dataAccess.LoadByInteractionID(interactionID);
        }


        /// <summary>
        /// Loads an mask prescription by its prescription ID
        /// </summary>
        /// <param name="prescriptionID">The Masks prescription id</param>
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
            return SaveMaskPrescription(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string username)
        {
            return SaveMaskPrescription(username);
        }

        /// <summary>
        /// Saves the MaskPrescription.
        /// </summary>
        /// <param name="username">Username of the person making the modification.</param>
        private ValidationResults SaveMaskPrescription(string username)
        {
            // Unlike the humidifier save, this always replaces the prescriber with the patient's
            // current sleep doctor when one is found, even if the caller set another. The creator
            // is filled in only when CreatedByPersonID is 0, so an existing creator is kept.
            DeterminePrescribedBy(); //the UI for entry of a mask prescription 
                                     //doesn't necessarily provide this info
            if (Data.CreatedByPersonID == 0)
            {
                //in the event that the UI didn't set it when setting an 
                //initial prescription, it's set here
                DetermineCreatedBy(username); 
            }

            
            // Both lookups run before validation, so their values are checked and saved along with
            // the rest.
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                dataAccess.Save(Data, username);
            }
            return vr;
        }

        /// <summary>
        /// The due date is offset from InteractionTime by Increment in the chosen unit, e.g. 2
        /// Weeks adds 14 days. An Increment of 0 or less, or any other duration type, leaves
        /// DueDate unchanged. For Months, Increment is cast to int, which drops any fraction.
        /// </summary>
        private void CalculateReminderDueDate()
        {
            if (Data.Reminder.Increment <= 0) return;
            switch (Data.Reminder.DurationType)
            {
                case DurationTypes.Days:
                    Data.Reminder.DueDate = Data.InteractionTime.AddDays(Data.Reminder.Increment);
                    break;
                case DurationTypes.Weeks:
                    Data.Reminder.DueDate = Data.InteractionTime.AddDays(Data.Reminder.Increment * 7);
                    break;
                case DurationTypes.Minutes:
                    Data.Reminder.DueDate = Data.InteractionTime.AddMinutes(Data.Reminder.Increment);
                    break;
                case DurationTypes.Months:
                    Data.Reminder.DueDate = Data.InteractionTime.AddMonths((int)Data.Reminder.Increment);
                    break;
            }
        }

        /// <summary>
        /// If the patient has no sleep doctor on record, the prescriber fields keep whatever values
        /// they already have.
        /// </summary>
        private void DeterminePrescribedBy()
        {
            Physician sleepDoctor = _patientDataAccess.GetSleepDoctorByPatientId(Data.PatientID);

            if (sleepDoctor != null)
            {
                Data.PrescribedByPersonID = sleepDoctor.AssociatedPerson.Id;
                Data.PrescribedByPersonGuid = sleepDoctor.AssociatedPerson.GUID;                
            }
        }

        /// <summary>
        /// CreatedByPersonID is taken from the UserId of this user name's identity. An unknown user
        /// leaves it unchanged.
        /// </summary>
        private void DetermineCreatedBy(string userName)
        {
            EncoreIdentity identity = _userDataAccess.GetIdentity(userName);
            if (identity != null)
            {
                Data.CreatedByPersonID = identity.UserId;
            }
        }
    }
}
