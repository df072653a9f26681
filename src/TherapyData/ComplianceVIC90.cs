#region Using Directives

using Encore.BL.Interface.ComplianceVIC90;
using Encore.DAL.Interface;
using Encore.DataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.Threading;

#endregion Using Directives

namespace Encore.BL.TherapyData
{
    #region ComplianceVIC90 Class

    /// <summary>
    /// This class represents a ComplianceVIC90 entity.
    /// </summary>
    public class ComplianceVIC90 : Interface.ComplianceVIC90.IComplianceVIC90
    {
        #region Data Members

        private IPatientTherapyDataDataAccess dataAccess;

        #endregion Data Members

        #region Public Methods

        #region Constructors/Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ComplianceVIC90()
        {
        }

        #endregion Constructors/Destructors

        /// <summary>
        /// Load an existing ComplianceVIC90 from the database
        /// </summary>
        /// <param name="interactionID">Unique identifior</param>
        public override void LoadByInteractionID(int interactionID)
        {
            // Loads the ComplianceVIC90 data recorded for one interaction.
            Data = dataAccess.GetComplianceVIC90DataByInteraction(interactionID);
        }

        /// <summary>
        /// Load an existing ComplianceVIC90 data for a patient
        /// </summary>
        /// <param name="patientID">Patient to load data for.</param>
        public override void LoadByPatient(int patientID)
        {
            // Asks the data layer for the latest ComplianceVIC90 data for the patient, rather than
            // data for a specific interaction.
            Data = dataAccess.GetComplianceVIC90DataLatestByPatient(patientID);
        }

        /// <summary>
        /// Insert the ComplianceVIC90 into the database
        /// </summary>
        public override ValidationResults Save()
        {
            // The user is the name of the principal on the current thread. Save(userName) lets a
            // caller supply the user instead.
            return SaveComplianceVIC90(Thread.CurrentPrincipal.Identity.Name);
        }

        public override ValidationResults Save(string userName)
        {
            return SaveComplianceVIC90(userName);
        }

        #endregion Public Methods

        #region Private Method(s)

        /// <summary>
        /// Save the ComplianceVIC90 into the database
        /// </summary>
        private ValidationResults SaveComplianceVIC90(string username)
        {
            // Data is inserted only when validation passes. Otherwise nothing is written, and the
            // returned results carry the validation errors.
            ValidationResults results = ValidationResults;
            if (results.IsValid)
            {
                // Every valid save goes through the insert call. This class has no separate update
                // path.
                dataAccess.InsertComplianceVIC90Data(Data);
            }

            return results;
        }

        #endregion Private Method(s)
    }

    #endregion ComplianceVIC90 Class
}
