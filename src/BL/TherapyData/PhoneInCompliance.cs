using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.PhoneInCompliance;
using Encore.DataContainers;
using Encore.DAL.Interface.PhoneInCompliance;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for an PhoneInCompliance
    /// </summary>
    public class PhoneInCompliance : IPhoneInCompliance
    {
        private IPhoneInComplianceDataAccess dataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneInCompliance"/> class.
        /// </summary>
        public PhoneInCompliance()
            : base()
        {
        }

        /// <summary>
        /// Loads based on Interaction ID.
        /// </summary>
        /// <param name="interactionID">The interaction ID.</param>
        public override void LoadByInteractionID(int interactionID)
        {
            Data = dataAccess.LoadByInteractionID(interactionID);
        }

        /// <summary>
        /// Loads all based on patient.
        /// </summary>
        /// <param name="patientID">The patient ID.</param>
        public override void LoadByPatient(int patientID)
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
            return SavePhoneInCompliance(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SavePhoneInCompliance(userName);
        }

        /// <summary>
        /// Saves the PhoneInCompliance.
        /// </summary>
        /// <param name="username">Username of the person making the modification</param>
        /// <returns></returns>
        private ValidationResults SavePhoneInCompliance(string username)
        {
            // No score is computed for this form. Validation alone gates the write, and the
            // results are returned either way.
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                dataAccess.Save(Data, username);
            }
            return vr;
        }
    }
}
