using Encore.DataContainers.Prescription;
using Encore.BL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.Prescription
{
    /// <summary>
    /// Business object of equipment.
    /// </summary>
    public abstract class IEquipment : BusinessObject<EquipmentData>
    {
        /// <summary>
        /// Loads equipment by type and description.
        /// </summary>
        public abstract void LoadByDescription(EquipmentType equipmentType, string equipmentDescription);

        /// <summary>
        /// Saves this instance under the logged-in user's name.
        /// </summary>
        public abstract ValidationResults Save();

        /// <summary>
        /// Saves this instance under the user's name.
        /// </summary>
        public abstract ValidationResults Save(string userName);
    }
}
