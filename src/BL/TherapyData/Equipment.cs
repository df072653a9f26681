using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.Prescription;
using Encore.DataContainers;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DAL.Interface.Prescription;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    /// <summary>
    /// Business Logic Class for Equipment
    /// </summary>
    public class Equipment : IEquipment
    {
        private IEquipmentDataAccess dataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="Equipment"/> class.
        /// </summary>
        public Equipment()
            : base()
        {
        }

        /// <summary>
        /// Loads the specified Equipment.
        /// </summary>
        /// <param name="equipmentType">Type of the equipment.</param>
        /// <param name="equipmentDescription">The equipment description.</param>
        public override void LoadByDescription(EquipmentType equipmentType, string equipmentDescription)
        {
            // The current principal's name is passed with the type and description, so the lookup
            // runs for whoever is logged in on this thread.
            Data = dataAccess.LoadByDescription(Thread.CurrentPrincipal.Identity.Name, equipmentType, equipmentDescription);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save()
        {
            // Save() attributes the change to the current thread principal's name.
            return SaveEquipment(Thread.CurrentPrincipal.Identity.Name);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>List of ValidationResult</returns>
        public override ValidationResults Save(string userName)
        {
            return SaveEquipment(userName);
        }

        /// <summary>
        /// Saves the Equipment.
        /// </summary>
        /// <param name="username">Username of the person making the modification</param>
        /// <returns></returns>
        private ValidationResults SaveEquipment(string username)
        {
            // Nothing is written unless validation passes. The results are returned either way,
            // for the caller to report.
            ValidationResults vr = ValidationResults;
            if (vr.IsValid)
            {
                dataAccess.Save(Data, username);
            }
            return vr;
        }
    }
}
