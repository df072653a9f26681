/*
 * Loads and saves an accessory prescription held in the inherited Data property, using a
 * data-access object. Both Save overloads go through one private routine, and the parameterless
 * one takes the name of the current thread's principal. Before writing, that routine fills in the
 * creator from the user's identity when CreatedByPersonID is 0. It fills in the prescriber from
 * the patient's sleep doctor when PrescribedByPersonID is zero or less. The record is written only
 * if the inherited ValidationResults is valid.
 */
#region Using Directives

using System.Threading;

using Encore.BL.Interface.Prescription;
using Encore.DAL.Interface;
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers;
using Encore.DataContainers.Prescription;
using Microsoft.Practices.EnterpriseLibrary.Validation;

#endregion Using Directives

namespace Encore.BL.TherapyData
{
    #region AccessoryPrescription Class

    /// <summary>
    /// This class represents an Accessory Prescription entity.
    /// </summary>
    public class AccessoryPrescription : Interface.Prescription.IAccessoryPrescription
    {
        #region Data Members

        /// <summary>
        /// Data-access object used by both Load methods and by the save routine.
        /// </summary>
        private IAccessoryPrescriptionDataAccess dataAccess;
        /// <summary>
        /// Used only to look up the patient's sleep doctor when no prescriber is set.
        /// </summary>
        private IPatientDataAccess _patientDataAccess;
        /// <summary>
        /// Used only to turn a user name into an identity for the creator ID.
        /// </summary>
        private IUserDataAccess _userDataAccess;
        #endregion Data Members

        #region Public Methods

        #region Constructors/Destructors

        public AccessoryPrescription()
        {
        }

        #endregion Constructors/Destructors

        /// <summary>
        /// Load an existing Accessory prescription from the database
        /// </summary>
        /// <param name="interactionID">Unique identifior</param>
        public override void LoadByInteractionID(int interactionID)
        {
            // Replaces the whole Data object, so any unsaved changes are discarded.
            this.Data = dataAccess.LoadByInteractionID(interactionID);
        }

        /// <summary>
        /// Load an existing Accessory prescription from the database
        /// </summary>
        /// <param name="prescriptionID">Unique identifior</param>
        public override void LoadByPrescriptionID(int prescriptionID)
        {
            this.Data = dataAccess.LoadByPrescriptionID(prescriptionID);
        }

        /// <summary>
        /// Save the Accessory prescription into the database
        /// </summary>
        public override ValidationResults Save()
        {
            // The result depends on whichever principal is attached to the calling thread.
            return SaveAccessoryPrescription(Thread.CurrentPrincipal.Identity.Name);
        }

        public override ValidationResults Save(string userName)
        {
            return SaveAccessoryPrescription(userName);
        }

        #endregion Public Methods

        #region Private Method(s)

        /// <summary>
        /// Save the Accessory prescription into the database
        /// </summary>
        private ValidationResults SaveAccessoryPrescription(string username)
        {
            // Only 0 counts as unset here. Any other value, including a negative one, is kept as
            // it is.
            if (Data.CreatedByPersonID == 0)
            {
                DetermineCreatedBy(username);
            }
            // Runs before validation, so the filled-in prescriber fields are part of what gets
            // validated.
            DeterminePrescribedBy();
            // The same results object decides whether to save and is also returned, so callers see
            // the errors when nothing was written.
            ValidationResults results = ValidationResults;
            if (results.IsValid)
            {
                dataAccess.Save(Data, username);
            }

            return results;
        }

        private void DetermineReminderDueDate()
        {
            if (Data.Reminder.Increment > 0)
            {
                switch (Data.Reminder.DurationType)
                {
                    case DurationTypes.Hours:
                        {
                            Data.Reminder.DueDate = Data.InteractionTime.AddHours(Data.Reminder.Increment);
                        }
                        break;
                    case DurationTypes.Minutes:
                        {
                            Data.Reminder.DueDate = Data.InteractionTime.AddMinutes(Data.Reminder.Increment);
                        }
                        break;
                    case DurationTypes.Months:
                        {
                            Data.Reminder.DueDate = Data.InteractionTime.AddMonths((int)Data.Reminder.Increment);
                        }
                        break;
                    case DurationTypes.Weeks:
                        {
                            Data.Reminder.DueDate = Data.InteractionTime.AddDays(Data.Reminder.Increment * 7);
                        }
                        break;
                }
            }
        }

        private void DeterminePrescribedBy()
        {
            // A positive existing prescriber is never overwritten.
            if (Data.PrescribedByPersonID <= 0)
            {
                DataContainers.People.Physician prescribedBy = _patientDataAccess.GetSleepDoctorByPatientId(Data.PatientID);
                // If no sleep doctor is found, the prescriber fields stay unset and saving still
                // goes on to validation.
                if (prescribedBy != null)
                {
                    // The ID and the GUID are both taken from the same associated person, so they
                    // describe the same prescriber.
                    Data.PrescribedByPersonID = prescribedBy.AssociatedPerson.Id;
                    Data.PrescribedByPersonGuid = prescribedBy.AssociatedPerson.GUID;
                }
            }
        }

        private void DetermineCreatedBy(string userName)
        {
            var identity = _userDataAccess.GetIdentity(userName);
            // If the lookup returns null, CreatedByPersonID stays 0, so a later save tries the
            // lookup again.
            if (identity != null) Data.CreatedByPersonID = identity.UserId;
        }
        #endregion Private Method(s)
    }

    #endregion AccessoryPrescription Class
}
