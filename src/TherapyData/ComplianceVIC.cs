#region Using Directives

using Encore.BL.Interface.ComplianceVIC;
using Encore.DAL.Interface;
using Encore.DataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.Threading;

#endregion Using Directives

namespace Encore.BL.TherapyData
{
    #region ComplianceVIC Class

    /// <summary>
    /// This class represents a ComplianceVIC entity.
    /// </summary>
    public class ComplianceVIC : Interface.ComplianceVIC.IComplianceVIC
    {
        #region Data Members

        private IPatientTherapyDataDataAccess dataAccess;

        #endregion Data Members

        #region Public Methods

        #region Constructors/Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ComplianceVIC()
        {
        }

        #endregion Constructors/Destructors

        /// <summary>
        /// Load an existing ComplianceVIC from the database
        /// </summary>
        /// <param name="interactionID">Unique identifior</param>
        public override void LoadByInteractionID(int interactionID)
        {
            Data = dataAccess.GetComplianceVICDataByInteraction(interactionID);
        }

        /// <summary>
        /// Load an existing ComplianceVIC for a patient from the database.
        /// </summary>
        /// <param name="patientID">Patient to load data for.</param>
        public override void LoadByPatient(int patientID)
        {
            Data = dataAccess.GetComplianceVICDataByPatient(patientID);
        }

        /// <summary>
        /// Insert the ComplianceVIC into the database
        /// </summary>
        public override ValidationResults Save()
        {
            // The user is the name of the principal on the current thread. Save(userName) lets a
            // caller supply the user instead.
            return SaveComplianceVIC(Thread.CurrentPrincipal.Identity.Name);
        }

        public override ValidationResults Save(string userName)
        {
            return SaveComplianceVIC(userName);
        }

        #endregion Public Methods

        #region Private Method(s)

        /// <summary>
        /// Save the ComplianceVIC into the database
        /// </summary>
        private ValidationResults SaveComplianceVIC(string username)
        {
            // Data is inserted only when validation passes. Otherwise nothing is written, and the
            // returned results carry the validation errors.
            ValidationResults results = ValidationResults;
            if (results.IsValid)
            {
                // Every valid save goes through the insert call. This class has no separate update
                // path.
                dataAccess.InsertComplianceVICData(Data);
            }

            return results;
        }

        #endregion Private Method(s)
    }

    #endregion ComplianceVIC Class
}
